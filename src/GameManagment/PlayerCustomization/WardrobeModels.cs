/*
 * Data models for wardrobe shop entries and for the player's purchased customization items. Shop
 * item properties carry FullSerializer fsProperty attributes that map them to camelCase field
 * names such as priceType. The state and purchased-item classes have no attributes, and both have
 * parameterless constructors.
 */
using FullSerializer;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.PlayerCustomization;

namespace Passage.Assets.Scripts.GameManagment.PlayerCustomization
{
    public class PlayerCustomizationShopItems
    {
        public PlayerCustomizationShopItem[] Items { get; set; }
    }

    public class PlayerCustomizationShopItem
    {
        [fsProperty("price")] public int Price { get; set; }

        [fsProperty("priceType")] public CustomizationPriceType PriceType { get; set; }

        [fsProperty("princessLootCategory")] public string PrincessLootCategory { get; set; }

        /// <summary>
        /// Nullable, so an entry with no probability can be told apart from one with zero.
        /// </summary>
        [fsProperty("probability")] public int? Probability { get; set; }

        /// <summary>
        /// Despite the Id name, this holds a whole customization item, not a number.
        /// </summary>
        [fsProperty("itemId")] public PlayerCustomizationItem ItemId { get; set; }
    }

    public class PlayerCustomizationState
    {
        public PlayerCustomizationState()
        {
        }

        public PlayerCustomizationPurchasedItem[] PurchasedItems { get; set; }
    }

    public class PlayerCustomizationPurchasedItem
    {
        public PlayerCustomizationPurchasedItem()
        {
        }

        public PlayerCustomizationItem ItemId { get; set; }
    }
}
