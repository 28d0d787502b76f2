/*
 * UI object kinds: object config, editor menu, HUD, modal and full-screen variants.
 */
namespace Passage.Assets.Scripts.UI
{
    public enum UiObjectType
    {
        ObjectConfig,
        EditorMenu,
        Hud,
        Modal,
        FullScreen,
        FtuxFullScreen,
    }
}
