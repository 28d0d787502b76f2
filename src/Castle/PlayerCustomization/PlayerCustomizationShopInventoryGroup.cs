using System.Collections.Generic;

namespace Passage.Assets.Scripts.Castle.PlayerCustomization
{
    /// <summary>
    /// One tab of the wardrobe: the item sets of a group type, in catalogue order.
    /// </summary>
    public class PlayerCustomizationShopInventoryGroup
    {
        public PlayerCustomizationShopInventoryGroup(PlayerCustomizationShopInventoryGroupType type)
        {
            Type = type;
            ItemSets = new List<PlayerCustomizationShopInventoryItemSet>();
        }

        public PlayerCustomizationShopInventoryGroupType Type { get; private set; }

        public IList<PlayerCustomizationShopInventoryItemSet> ItemSets { get; private set; }
    }
}
