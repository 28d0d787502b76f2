/*
 * Guards the spending of coins and gems. Each check asks the store manager whether the balance
 * covers the cost. When it does not, the check works out the shortfall, shows a popup and returns
 * false. The Take methods run the same check and spend only after it passes. The popup offers the
 * pack GetClosestShopItem picks for the shortfall, or a plain not-enough-currency message when
 * products are not loaded or no pack matches.
 */
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Checks the balance before a take. When the player is short, offers the shop item closest to
    /// the missing amount, or tells the player there is not enough currency.
    /// </summary>
    public class StoreTakerManager : IStoreTakerManager
    {
        private readonly IStoreManager _storeManager;
        private readonly IShopManager _shopManager;

        public StoreTakerManager(IStoreManager storeManager, IShopManager shopManager)
        {
            _storeManager = storeManager;
            _shopManager = shopManager;
        }

        /// <summary>
        /// Looked up on every use; when it is null ShowNotEnough shows nothing, though the check
        /// still returns false.
        /// </summary>
        private UiManager Ui { get { return UiManager.Instance; } }

        public bool IsTakeCoinsPossible(int numberOfCoins, IUiObject ui)
        {
            if (_storeManager.CanTakeCoins(numberOfCoins))
            {
                return true;
            }
            // The shortfall is the cost less the balance: a cost of 250 with 100 coins gives 150,
            // so the offered pack is the smallest coin pack of at least 150.
            ShowNotEnough(StoreCurrencyIds.Coin, numberOfCoins - _storeManager.GetCoinsBalance(), Texts.UI_Info_NotEnoughCoinsQuestion, ui);
            return false;
        }

        public bool IsTakeGemsPossible(int numberOfGems, IUiObject ui)
        {
            if (_storeManager.CanTakeGems(numberOfGems))
            {
                return true;
            }
            ShowNotEnough(StoreCurrencyIds.Gem, numberOfGems - _storeManager.GetGemsBalance(), Texts.UI_Info_NotEnoughGemsQuestion, ui);
            return false;
        }

        public bool TakeCoinsIfPossible(int numberOfCoins, IUiObject ui, ResourceItemType itemType, string itemId)
        {
            if (!IsTakeCoinsPossible(numberOfCoins, ui))
            {
                return false;
            }
            // Reached only when the check passed, so the store is asked to take no more than
            // CanTakeCoins allowed.
            _storeManager.TakeCoins(numberOfCoins, itemType, itemId);
            return true;
        }

        public bool TakeGemsIfPossible(int numberOfGems, IUiObject ui, ResourceItemType itemType, string itemId)
        {
            if (!IsTakeGemsPossible(numberOfGems, ui))
            {
                return false;
            }
            _storeManager.TakeGems(numberOfGems, itemType, itemId);
            return true;
        }

        private void ShowNotEnough(string currencyId, int missingAmount, string description, IUiObject ui)
        {
            if (Ui == null)
            {
                return;
            }
            // Products must be loaded first; otherwise, or when the currency has no pack, the
            // generic message is shown instead.
            var shopItem = _shopManager.IsProductsLoaded ? _shopManager.GetClosestShopItem(currencyId, missingAmount) : null;
            if (shopItem != null)
            {
                Ui.ShowSingleShopPopup(description, shopItem, ui);
            }
            else
            {
                Ui.ShowNotEnoughCurrency(ui);
            }
        }
    }
}
