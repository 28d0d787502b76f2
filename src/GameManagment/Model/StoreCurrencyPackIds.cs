/*
 * String ids for currency packs: four gem packs and two coin packs. These are constants, so their
 * values are compiled into code that uses them, and changing one needs that code rebuilt.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public struct StoreCurrencyPackIds
    {
        public const string Gem1Pack = "gems_1_pack";
        public const string Gem2Pack = "gems_2_pack";
        public const string Gem3Pack = "gems_3_pack";
        public const string Gem4Pack = "gems_4_pack";

        public const string Coin1Pack = "coins_1_pack";
        public const string Coin2Pack = "coins_2_pack";
    }
}
