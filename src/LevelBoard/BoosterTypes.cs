/*
 * The three booster kinds: Ghost, DoubleEnergy and DoubleCoins.
 */
namespace Passage.Assets.Scripts.LevelBoard
{
    public enum BoosterTypes
    {
        Ghost,
        DoubleEnergy,
        DoubleCoins
    }
}
