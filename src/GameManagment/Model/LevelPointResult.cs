/*
 * Carries a level's score and star count, both fixed at construction; LevelFullResult adds coins
 * and experience.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public class LevelPointResult
    {
        public LevelPointResult(int score, int stars)
        {
            Score = score;
            Stars = stars;
        }

        public int Score { get; private set; }
        public int Stars { get; private set; }
    }
}
