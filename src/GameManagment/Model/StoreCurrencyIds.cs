/*
 * String ids of the four store currencies as constants; ResourceCurrency names the same four.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public struct StoreCurrencyIds
    {
        public const string Coin = "coin";
        public const string Gem = "gem";
        public const string Life = "life";
        public const string Experience = "experience";
    }
}
