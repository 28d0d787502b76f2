/*
 * Currencies for resource analytics; StoreCurrencyIds names the same four.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public enum ResourceCurrency
    {
        Coin = 0,
        Gem = 1,
        Life = 2,
        Experience = 3
    }
}
