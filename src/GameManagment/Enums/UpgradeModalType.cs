/*
 * Which upgrade modal variant to show, numbered zero to two.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums {
    public enum UpgradeModalType
    {
        NotEnoughCoins = 0,
        SpeedUpUpgrade = 1,
        ShowGemShop = 2
    }
}
