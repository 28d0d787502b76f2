/*
 * Supplies the scoring constants that LevelPointManager reads. Every value is set once in the
 * constructor, and the setters are private, so no outside code can change them. The star
 * thresholds step down from 90 through 60 to 30 percent, both life values are zero, and the move
 * and time factors are 1.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Fixed scoring parameters for LevelPointManager. Star thresholds are percentages of the
    /// author's score.
    /// </summary>
    public class LevelParameterManager : ILevelParameterManager
    {
        public LevelParameterManager()
        {
            MaxPointsForCollectedItems = 1000;
            PointsForAllCollectedItems = 500;
            MaxPointsForLifes = 0;
            PointsForLifes = 0;
            MoveFactor = 1;
            TimeFactor = 1;
            DifficultyActiveElementFactor = 10;
            MoveAndTimePointsFactor = 100;
            ThreeStarPercent = 90;
            TwoStarPercent = 60;
            OneStarPercent = 30;
        }

        public int MaxPointsForCollectedItems { get; private set; }
        public int PointsForAllCollectedItems { get; private set; }
        public int MaxPointsForLifes { get; private set; }
        public int PointsForLifes { get; private set; }
        public int MoveFactor { get; private set; }
        public int TimeFactor { get; private set; }
        public int DifficultyActiveElementFactor { get; private set; }
        public int MoveAndTimePointsFactor { get; private set; }
        public int ThreeStarPercent { get; private set; }
        public int TwoStarPercent { get; private set; }
        public int OneStarPercent { get; private set; }
    }
}
