using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.PlayerCustomization;
using Passage.Assets.Scripts.PlayerCustomization;

namespace Passage.Assets.Scripts.Castle.PlayerCustomization
{
    /// <summary>
    /// A shop item as the wardrobe shows it: the catalogue entry plus whether the player owns it.
    /// </summary>
    public class PlayerCustomizationShopInventoryItem
    {
        public PlayerCustomizationShopInventoryItem(PlayerCustomizationShopItem shopItem, bool owned)
        {
            ItemId = shopItem.ItemId;
            Price = shopItem.Price;
            PriceType = shopItem.PriceType;
            Owned = owned;
        }

        public PlayerCustomizationItem ItemId { get; private set; }

        public int Price { get; private set; }

        public CustomizationPriceType PriceType { get; private set; }

        public bool Owned { get; set; }
    }
}
