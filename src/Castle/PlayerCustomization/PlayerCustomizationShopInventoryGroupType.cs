/*
 * Lists the categories of shop inventory groups, each pinned to an explicit integer from 0 to 8.
 */
namespace Passage.Assets.Scripts.Castle.PlayerCustomization
{
    public enum PlayerCustomizationShopInventoryGroupType
    {
        Skin = 0,
        Hair = 1,
        Cap = 2,
        Cloak = 3,
        Shirt = 4,
        Pants = 5,
        Boots = 6,
        BeltWithBuckle = 7,
        Emblem = 8
    }
}
