using System.Collections.Generic;

namespace Passage.Assets.Scripts.Castle.PlayerCustomization
{
    /// <summary>
    /// The shop items one wardrobe element offers together (a belt with its buckle), or a single
    /// item.
    /// </summary>
    public class PlayerCustomizationShopInventoryItemSet
    {
        private readonly List<PlayerCustomizationShopInventoryItem> _items;

        public PlayerCustomizationShopInventoryItemSet(IEnumerable<PlayerCustomizationShopInventoryItem> items)
        {
            _items = new List<PlayerCustomizationShopInventoryItem>(items);
        }

        public int Length
        {
            get { return _items.Count; }
        }

        public PlayerCustomizationShopInventoryItem this[int index]
        {
            get { return _items[index]; }
        }
    }
}
