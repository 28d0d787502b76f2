using Passage.Assets.Scripts.GameManagment;

namespace Passage.Assets.Scripts.Castle.PlayerCustomization
{
    /// <summary>
    /// Builds the wardrobe's inventory from the shop manager's catalogue and purchases at the time
    /// of each Load.
    /// </summary>
    public class PlayerCustomizationShopInventoryLoader : IPlayerCustomizationShopInventoryLoader
    {
        public static readonly PlayerCustomizationShopInventoryLoader Instance = new PlayerCustomizationShopInventoryLoader();

        private readonly IPlayerCustomizationShopInventoryFactory _factory = new PlayerCustomizationShopInventoryFactory();

        public PlayerCustomizationShopInventory Load()
        {
            var shop = GameManager.Instance.PlayerCustomizationShop;
            return _factory.Create(shop.PlayerCustomizationShopItems, shop.PlayerCustomizationState);
        }
    }
}
