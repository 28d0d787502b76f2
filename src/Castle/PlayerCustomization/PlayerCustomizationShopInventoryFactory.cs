/*
 * Builds the wardrobe inventory from a shop catalogue and a purchase list. Create first makes an
 * empty list of sets for every group type. It then walks the catalogue in order, marks each item
 * as owned or not, and puts it into its group's list, either as a new set or added to a set
 * started earlier under the same set name. Finally it wraps each group's lists into groups and
 * item sets. Set names come from GetSetName and groups from the element-type mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.GameManagment.PlayerCustomization;
using Passage.Assets.Scripts.PlayerCustomization;

namespace Passage.Assets.Scripts.Castle.PlayerCustomization
{
    /// <summary>
    /// Builds the wardrobe from the shop catalogue and the player's purchases. Every group type
    /// gets a group, empty or not. A belt and a buckle whose names end in the same "@set" name
    /// form one item set; every other item is a set of its own.
    /// </summary>
    public class PlayerCustomizationShopInventoryFactory : IPlayerCustomizationShopInventoryFactory
    {
        private const char SetNameSeparator = '@';

        public PlayerCustomizationShopInventory Create(PlayerCustomizationShopItems shopItems, PlayerCustomizationState state)
        {
            // A null catalogue, or a null item list, is treated as empty, and the same holds for
            // purchases. A null argument therefore gives every group with no sets.
            var items = shopItems != null && shopItems.Items != null ? shopItems.Items : new PlayerCustomizationShopItem[0];
            var purchased = state != null && state.PurchasedItems != null ? state.PurchasedItems : new PlayerCustomizationPurchasedItem[0];

            // Item lists per group in catalogue order; a set takes the place of its first item.
            var groupSets = new Dictionary<PlayerCustomizationShopInventoryGroupType, List<List<PlayerCustomizationShopInventoryItem>>>();
            // Every enum value gets an entry up front, so a group type with no catalogue items
            // still comes out as an empty group.
            foreach (PlayerCustomizationShopInventoryGroupType type in Enum.GetValues(typeof(PlayerCustomizationShopInventoryGroupType)))
            {
                groupSets.Add(type, new List<List<PlayerCustomizationShopInventoryItem>>());
            }
            var namedSets = new Dictionary<string, List<PlayerCustomizationShopInventoryItem>>();

            foreach (var shopItem in items)
            {
                // An item counts as owned when any purchase matches both its type and its name.
                // The purchase list is scanned once for each catalogue item.
                var owned = purchased.Any(x => x.ItemId.Type == shopItem.ItemId.Type && x.ItemId.Name == shopItem.ItemId.Name);
                var inventoryItem = new PlayerCustomizationShopInventoryItem(shopItem, owned);
                // An element type that the mapping does not know throws here, and the whole Create
                // fails.
                var sets = groupSets[CustomizationElementTypeToShopInventoryGroupType(shopItem.ItemId.Type)];

                var setName = GetSetName(shopItem.ItemId);
                List<PlayerCustomizationShopInventoryItem> set;
                // A later belt or buckle with a set name already seen joins that set and adds no
                // new entry. For example, "Plain@Knight" starts set "Knight", and a following
                // "Gold@Knight" is added to it. Two belts with the same set name would also share
                // one set.
                if (setName != null && namedSets.TryGetValue(setName, out set))
                {
                    set.Add(inventoryItem);
                    continue;
                }
                // A new set is added at the position of its first item, which keeps catalogue
                // order among the sets.
                set = new List<PlayerCustomizationShopInventoryItem> { inventoryItem };
                sets.Add(set);
                if (setName != null)
                {
                    // Only named sets are remembered, so items without a set name always stay
                    // single.
                    namedSets.Add(setName, set);
                }
            }

            var groups = new List<PlayerCustomizationShopInventoryGroup>();
            foreach (var pair in groupSets)
            {
                var group = new PlayerCustomizationShopInventoryGroup(pair.Key);
                foreach (var set in pair.Value)
                {
                    // Each list is copied into its item set.
                    group.ItemSets.Add(new PlayerCustomizationShopInventoryItemSet(set));
                }
                groups.Add(group);
            }
            return new PlayerCustomizationShopInventory(groups);
        }

        /// <summary>
        /// Public so that other code can place an element type in its tab. Belt and BeltBuckle
        /// share one group, which is what lets their sets mix the two types.
        /// </summary>
        public static PlayerCustomizationShopInventoryGroupType CustomizationElementTypeToShopInventoryGroupType(PlayerCustomizationElementType type)
        {
            switch (type)
            {
                case PlayerCustomizationElementType.Skin:
                    return PlayerCustomizationShopInventoryGroupType.Skin;
                case PlayerCustomizationElementType.Hair:
                    return PlayerCustomizationShopInventoryGroupType.Hair;
                case PlayerCustomizationElementType.Cap:
                    return PlayerCustomizationShopInventoryGroupType.Cap;
                case PlayerCustomizationElementType.Cloak:
                    return PlayerCustomizationShopInventoryGroupType.Cloak;
                case PlayerCustomizationElementType.Shirt:
                    return PlayerCustomizationShopInventoryGroupType.Shirt;
                case PlayerCustomizationElementType.Pants:
                    return PlayerCustomizationShopInventoryGroupType.Pants;
                case PlayerCustomizationElementType.Boots:
                    return PlayerCustomizationShopInventoryGroupType.Boots;
                case PlayerCustomizationElementType.Belt:
                case PlayerCustomizationElementType.BeltBuckle:
                    return PlayerCustomizationShopInventoryGroupType.BeltWithBuckle;
                case PlayerCustomizationElementType.Emblem:
                    return PlayerCustomizationShopInventoryGroupType.Emblem;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        private static string GetSetName(PlayerCustomizationItem item)
        {
            if (item.Type != PlayerCustomizationElementType.Belt && item.Type != PlayerCustomizationElementType.BeltBuckle)
            {
                return null;
            }
            // A null name or a name without '@' gives no set name. Otherwise the text after the
            // first '@' is used, so "A@B@C" gives "B@C".
            var separatorIndex = item.Name == null ? -1 : item.Name.IndexOf(SetNameSeparator);
            return separatorIndex < 0 ? null : item.Name.Substring(separatorIndex + 1);
        }
    }
}
