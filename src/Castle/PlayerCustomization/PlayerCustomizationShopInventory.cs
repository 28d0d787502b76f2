/*
 * Holds the finished wardrobe content that the factory builds: the group list is stored as given,
 * without copying or checks.
 */
using System.Collections.Generic;

namespace Passage.Assets.Scripts.Castle.PlayerCustomization
{
    /// <summary>
    /// The wardrobe's content: one group per PlayerCustomizationShopInventoryGroupType.
    /// </summary>
    public class PlayerCustomizationShopInventory
    {
        public PlayerCustomizationShopInventory(IList<PlayerCustomizationShopInventoryGroup> groups)
        {
            Groups = groups;
        }

        public IList<PlayerCustomizationShopInventoryGroup> Groups { get; private set; }
    }
}
