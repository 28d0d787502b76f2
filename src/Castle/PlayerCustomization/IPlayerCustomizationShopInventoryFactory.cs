/*
 * Declares the contract for building a player customization shop inventory from shop items and the
 * player's customization state.
 */
using Passage.Assets.Scripts.GameManagment.PlayerCustomization;

namespace Passage.Assets.Scripts.Castle.PlayerCustomization
{
    public interface IPlayerCustomizationShopInventoryFactory
    {
        PlayerCustomizationShopInventory Create(PlayerCustomizationShopItems shopItems, PlayerCustomizationState state);
    }
}
