/*
 * Pairs a level-pass reward with a flag for whether it may be opened.
 */
using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.UI.LevelCompleted
{
	public class LevelPassRewardContext
	{
		public ILevelPassReward Reward { get; set; }
		public bool AllowedToOpen { get; set; }
	}
}
