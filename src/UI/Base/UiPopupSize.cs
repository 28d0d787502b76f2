/*
 * Popup sizes: small, medium or large.
 */
namespace Passage.Assets.Scripts.UI.Base
{
    public enum UiPopupSize
    {
        Small,
        Medium,
        Large
    }
}
