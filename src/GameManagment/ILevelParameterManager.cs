/*
 * Integer scoring parameters for a level: caps and amounts for collected items and remaining
 * lives, move, time and difficulty factors, a combined move-and-time factor, and the percentages
 * behind one, two and three stars.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILevelParameterManager
    {
        int MaxPointsForCollectedItems { get; }
        int PointsForAllCollectedItems { get; }
        int MaxPointsForLifes { get; }
        int PointsForLifes { get; }
        int MoveFactor { get; }
        int TimeFactor { get; }
        int DifficultyActiveElementFactor { get; }
        int MoveAndTimePointsFactor { get; }
        int ThreeStarPercent { get; }
        int TwoStarPercent { get; }
        int OneStarPercent { get; }
    }
}
