using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Localization;

namespace Passage.Assets.Scripts.UI.Shop
{
    /// <summary>
    /// What the shop popup lists: the packs of the shop manager, with their button texts.
    /// </summary>
    public class ShopData
    {
        private const string ItemTemplate = "{0}  {1} {2}";

        private static readonly ShopData _instance = new ShopData();

        public static ShopData Instance { get { return _instance; } }

        /// <summary>
        /// Empty until the shop manager has its products.
        /// </summary>
        public List<ShopItemData> Items
        {
            get { return GameManager.Instance.Shop.GetShopItems(); }
        }

        /// <summary>
        /// Pack name and price; the best offer gets its label on a line above.
        /// </summary>
        public static string GetItemText(ShopItemData item)
        {
            string text = string.Format(ItemTemplate, item.Name, item.Price, item.PriceSign);
            return item.IsBestOffer ? Texts.Ui_Shop_BestOffer + "\n" + text : text;
        }
    }
}
