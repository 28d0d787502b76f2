/*
 * Shows one shop pack with a description of why it is offered and a buy button for it. Awake
 * builds the single button once, and each Configure call reuses it, setting its text from
 * ShopData.GetItemText and its style by whether the pack is the best offer.
 */
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI.Shop
{
    /// <summary>
    /// Offers the one pack that covers a missing amount, with the reason it is offered.
    /// </summary>
    public class UiSingleShopContentBehavior : UiContentBehavior
    {
        public Text Description;
        public RectTransform Buttons;
        public GameObject ButtonPrefab;

        private UiButtonBehavior _button;

        public override string Name { get { return "SingleShop"; } }

        protected override void Awake()
        {
            base.Awake();
            // Created only here, so repeated Configure calls never add more buttons.
            var button = Instantiate(ButtonPrefab);
            button.transform.SetParent(Buttons, false);
            _button = button.GetComponent<UiButtonBehavior>();
        }

        public void Configure(string description, ShopItemData shopItemData)
        {
            Description.text = description;
            // A new BuyShopItemAction is made on each call; it subscribes to the shop only when
            // the button runs it, and hides this dialog once the purchase succeeds.
            _button.Configure(this, ShopData.GetItemText(shopItemData),
                shopItemData.IsBestOffer ? ButtonStyle.RectOrange : ButtonStyle.RectGreen,
                new BuyShopItemAction(shopItemData));
        }
    }
}
