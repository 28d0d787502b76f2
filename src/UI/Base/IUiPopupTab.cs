/*
 * Popup tab that can be set active or unactive and configured with a configuration and a popup.
 */
namespace Passage.Assets.Scripts.UI.Base
{
    public interface IUiPopupTab
    {
        void SetTabActive();

        void SetTabUnactive();

        void Configure(UiPopupTabConfiguration configuration, UiPopupBehavior uiPopupBehavior);
    }
}
