/*
 * Declares a parameterless source that produces a player customization shop inventory.
 */
namespace Passage.Assets.Scripts.Castle.PlayerCustomization
{
    public interface IPlayerCustomizationShopInventoryLoader
    {
        PlayerCustomizationShopInventory Load();
    }
}
