namespace Passage.Assets.Scripts.GameManagment.Model
{
    /// <summary>
    /// What a run of a level gives the score: the level's size and coins, the author's score, and
    /// the player's moves, coins and time (Unity times of start and end, in seconds).
    /// </summary>
    public class LevelPointInput
    {
        public int CoinsValue { get; set; }
        public int CollectedCoinsValue { get; set; }
        public int LevelSize { get; set; }
        public int ActiveElementsCount { get; set; }
        public int MoveCount { get; set; }
        public int AuthorScore { get; set; }
        public float StartTime { get; set; }
        public float EndTime { get; set; }

        public float Time
        {
            get { return EndTime - StartTime; }
        }
    }
}
