/*
 * Coin and gem checks and takes that also receive an IUiObject; the take forms return a bool and
 * carry an item type and id like IStoreManager's.
 */
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IStoreTakerManager
    {
        bool IsTakeCoinsPossible(int numberOfCoins, IUiObject ui);
        bool IsTakeGemsPossible(int numberOfGems, IUiObject ui);
        bool TakeCoinsIfPossible(int numberOfCoins, IUiObject ui, ResourceItemType itemType, string itemId);
        bool TakeGemsIfPossible(int numberOfGems, IUiObject ui, ResourceItemType itemType, string itemId);
    }
}
