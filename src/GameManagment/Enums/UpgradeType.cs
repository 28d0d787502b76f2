/*
 * Capacity versus period upgrades, the same two kinds the StoreGoodUpgradesIds groups are split
 * into.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public enum UpgradeType
    {
        Capacity = 0,
        Period = 1
    }
}
