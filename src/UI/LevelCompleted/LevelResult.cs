/*
 * Holds a finished level's star count and score as floats, fixed at construction.
 */
namespace Passage.Assets.Scripts.UI.LevelCompleted
{
	public class LevelResult
	{
		public LevelResult(float stars, float score)
		{
			Stars = stars;
			Score = score;
		}

		public float Stars { get; private set; }

		public float Score { get; private set; }
	}
}
