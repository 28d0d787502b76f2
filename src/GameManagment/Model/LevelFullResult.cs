namespace Passage.Assets.Scripts.GameManagment.Model
{
    /// <summary>
    /// Score and stars of a finished level with the coins and experience it gave.
    /// </summary>
    public class LevelFullResult : LevelPointResult
    {
        public LevelFullResult(int score, int stars, int coins, int experience)
            : base(score, stars)
        {
            Coins = coins;
            Experience = experience;
        }

        public int Coins { get; private set; }
        public int Experience { get; private set; }
    }
}
