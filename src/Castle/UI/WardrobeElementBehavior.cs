/*
 * One selectable wardrobe tile representing a set of shop items shown together as a single
 * element. Setup stores the group and item set, computes the cost display and builds the layered
 * icon. The wardrobe event handlers recompute the cost after a purchase, and first mark matching
 * items as owned after an item is received. Pressing the button toggles selection and raises
 * select or unselect events. The handlers read ShopInventoryItemSet, which is unset until Setup or
 * the setter assigns it.
 */
using Foundation;
using Passage.Assets.Scripts.Castle.PlayerCustomization;
using Passage.Assets.Scripts.Castle.UI.Wardrobe;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.PlayerCustomization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle.UI
{
    public class WardrobeElementBehavior : MonoBehaviour
    {
        public GameObject SelectedImage;
        public GameObject CostInfo;
        /// <summary>
        /// CostInfo shows while any item is unowned; IsPurchase shows when all items are owned.
        /// </summary>
        public GameObject IsPurchase;
        public Text CostValue;
        public GameObject CoinIcon;
        public GameObject GemIcon;

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // The setter acts only on a change, so assigning the current value does not touch
                // SelectedImage.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    SelectedImage.SetActive(_isSelected);
                }
            }
        }
        public PlayerCustomizationShopInventoryGroupType GroupType { get; private set; }

        private GameManager Game { get { return GameManager.Instance; } }

        public PlayerCustomizationShopInventoryItemSet ShopInventoryItemSet { get; set; }

        public WardrobeElementIconBehavior WardrobeElementIconBehavior;

        private void Awake()
        {
            WardrobeEventAggregator.Instance.WardrobeItemBought += OnWardrobeItemBought;
            WardrobeEventAggregator.Instance.WardrobeItemReceived += OnWardrobeItemReceived;
        }

        private void OnDestroy()
        {
            WardrobeEventAggregator.Instance.WardrobeItemBought -= OnWardrobeItemBought;
            WardrobeEventAggregator.Instance.WardrobeItemReceived -= OnWardrobeItemReceived;
        }

        public void Setup(PlayerCustomizationShopInventoryGroupType groupType, PlayerCustomizationShopInventoryItemSet shopInventoryItemSet)
        {
            GroupType = groupType;

            ResetShopItems(shopInventoryItemSet);

            SetImageLayers();
        }

        /// <summary>
        /// A purchase alone does not flip Owned here; ownership is updated in the received handler.
        /// </summary>
        private void OnWardrobeItemBought(object sender, EventArgs<PlayerCustomizationShopInventoryItem> e)
        {
            ResetCostInfo();
        }

        private void OnWardrobeItemReceived(object sender, EventArgs<PlayerCustomizationItem> e)
        {
            for (int i = 0; i < ShopInventoryItemSet.Length; i++)
            {
                var eachShopInventoryItem = ShopInventoryItemSet[i];

                // Items are matched on both Type and Name, and every matching entry is marked as
                // owned.
                if (eachShopInventoryItem.ItemId.Type == e.Data.Type && eachShopInventoryItem.ItemId.Name == e.Data.Name)
                {
                    eachShopInventoryItem.Owned = true;
                }
            }
            ResetCostInfo();
        }

        private void ResetShopItems(PlayerCustomizationShopInventoryItemSet shopInventoryItemSet)
        {
            ShopInventoryItemSet = shopInventoryItemSet;
            ResetCostInfo();
        }

        /// <summary>
        /// Example: unowned soft items at 100 and 50, plus an owned hard item at 20, give a soft
        /// total of 150 and a hard total of 0. CostInfo is shown, the coin icon is on with 150, and
        /// the gem icon is off.
        /// </summary>
        private void ResetCostInfo()
        {
            bool isPurchaseNeeded = false;
            int totalSoftPrice = 0;
            int totalHardPrice = 0;

            for (int i = 0; i < ShopInventoryItemSet.Length; i++)
            {
                var shopInventoryItem = ShopInventoryItemSet[i];
                if (!shopInventoryItem.Owned)
                {
                    isPurchaseNeeded = true;

                    // An unowned item with another price type still marks a purchase as needed but
                    // adds to neither total.
                    switch (shopInventoryItem.PriceType)
                    {
                        case CustomizationPriceType.SoftCoin:
                            totalSoftPrice += shopInventoryItem.Price;
                            break;
                        case CustomizationPriceType.HardCoin:
                            totalHardPrice += shopInventoryItem.Price;
                            break;
                    }
                }
            }

            CostInfo.SetActive(isPurchaseNeeded);
            IsPurchase.SetActive(!isPurchaseNeeded);

            if (!isPurchaseNeeded)
            {
                return;
            }

            // Mixed price types throw. Because Setup calls this method, the exception surfaces
            // from Setup.
            if (totalSoftPrice != 0 && totalHardPrice != 0)
            {
                throw new System.NotImplementedException("Single wardrobe element composed from more than one player customization shop item with different price types is currently not supported");
            }

            // Each call toggles its own icon, and only a positive total writes CostValue. If both
            // totals are zero, both icons hide and the text is left unchanged.
            SetPriceVisualInformation(totalSoftPrice, CoinIcon);
            SetPriceVisualInformation(totalHardPrice, GemIcon);
        }

        private void SetPriceVisualInformation(int price, GameObject icon)
        {
            bool priceIsPaid = price > 0;

            if (priceIsPaid)
            {
                CostValue.text = price.ToString();
            }

            icon.SetActive(priceIsPaid);
        }

        private void SetImageLayers()
        {
            // The item ids are copied in set order to feed the layered icon.
            PlayerCustomizationItem[] wardrobeElementItems = new PlayerCustomizationItem[ShopInventoryItemSet.Length];

            for (int i = 0; i < ShopInventoryItemSet.Length; i++)
            {
                wardrobeElementItems[i] = ShopInventoryItemSet[i].ItemId;
            }

            WardrobeElementIconBehavior.SetImageLayers(wardrobeElementItems);
        }

        public void UE_OnButtonPressed()
        {
            // Only a single-item Emblem or Cap element unselects when tapped again. Any other
            // press selects and raises the select event, even if the element is already selected.
            // The sound plays in both cases.
            if (IsSelected && ShopInventoryItemSet.Length == 1 && (ShopInventoryItemSet[0].ItemId.Type == PlayerCustomizationElementType.Emblem || ShopInventoryItemSet[0].ItemId.Type == PlayerCustomizationElementType.Cap))
            {
                IsSelected = false;
                WardrobeEventAggregator.Instance.RaiseWardrobeElementUnselected(this);
            }
            else
            {
                IsSelected = true;
                WardrobeEventAggregator.Instance.RaiseWardrobeElementSelected(this);
            }
            SoundController.Instance.PlayCastleWardrobeChangeItem();
        }
    }
}
