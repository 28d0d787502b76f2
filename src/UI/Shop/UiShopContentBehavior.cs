using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.UI.Shop
{
    /// <summary>
    /// The shop: one buy button per pack, the best offer in orange.
    /// </summary>
    public class UiShopContentBehavior : UiContentBehavior
    {
        public RectTransform Items;
        public GameObject ButtonPrefab;

        private readonly List<UiButtonBehavior> _buttons = new List<UiButtonBehavior>();

        public override string Name { get { return "Shop"; } }

        /// <summary>
        /// The buttons are rebuilt on every call, so prices updated by the store are shown.
        /// </summary>
        public void Configure(ShopData shopData)
        {
            foreach (var oldButton in _buttons)
            {
                Destroy(oldButton.gameObject);
            }
            _buttons.Clear();

            foreach (var item in shopData.Items)
            {
                var buttonObject = Instantiate(ButtonPrefab);
                buttonObject.transform.SetParent(Items, false);
                var button = buttonObject.GetComponent<UiButtonBehavior>();
                button.Configure(this, ShopData.GetItemText(item),
                    item.IsBestOffer ? ButtonStyle.RectOrange : ButtonStyle.RectGreen, new BuyShopItemAction(item));
                _buttons.Add(button);
            }
        }
    }
}
