/*
 * Online play UI variant: attack or revenge.
 */
namespace Passage.Assets.Scripts.UI
{
    public enum PlayOnlineUiType
    {
        Attack,
        Revenge
    }
}
