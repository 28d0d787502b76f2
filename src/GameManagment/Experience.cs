namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// The player's experience: the level, the points within it and the level's capacity, and the
    /// total points.
    /// </summary>
    public class Experience
    {
        public Experience(int level, int levelPoints, int levelCapacity, int points)
        {
            Level = level;
            LevelPoints = levelPoints;
            LevelCapacity = levelCapacity;
            Points = points;
        }

        public int Level { get; private set; }
        public int LevelPoints { get; private set; }
        public int LevelCapacity { get; private set; }
        public int Points { get; private set; }
        public bool IsNewLevel { get; set; }
    }
}
