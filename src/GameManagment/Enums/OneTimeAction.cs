/*
 * Actions tracked as used once; IOneTimeActionManager takes these values in WasUsed and SetAsUsed.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums {
    public enum OneTimeAction {
        WardrobeSwipeIcon = 0
    }
}
