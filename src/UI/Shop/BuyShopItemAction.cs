using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI.Shop
{
    /// <summary>
    /// Buys a shop pack through the shop manager. The dialog is hidden once the purchase succeeds;
    /// a failed purchase shows the purchase error over it.
    /// </summary>
    public class BuyShopItemAction : IUiAction
    {
        private readonly ShopItemData _item;
        private IUiObject _ui;

        public BuyShopItemAction(ShopItemData item)
        {
            _item = item;
        }

        public IGameManager Game { get { return GameManager.Instance; } }
        public UiManager Ui { get { return UiManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            _ui = ui;
            // Subscribed per purchase and removed on either outcome.
            Game.Shop.OnBoughtSuccess += Shop_OnBoughtSuccess;
            Game.Shop.OnBoughtFailure += Shop_OnBoughtFailure;
            Game.Shop.Buy(_item);
        }

        private void Shop_OnBoughtSuccess(object sender, EventArgs<ShopItemData> e)
        {
            Unsubscribe();
            if (_ui != null)
            {
                Ui.HideUiObject(_ui);
            }
        }

        private void Shop_OnBoughtFailure(object sender, EventArgs<ShopItemData> e)
        {
            Unsubscribe();
            Ui.ShowPurchaseErrorPopup(_ui);
        }

        private void Unsubscribe()
        {
            Game.Shop.OnBoughtSuccess -= Shop_OnBoughtSuccess;
            Game.Shop.OnBoughtFailure -= Shop_OnBoughtFailure;
        }
    }
}
