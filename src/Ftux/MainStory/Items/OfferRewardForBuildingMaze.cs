/*
 * While the editor scene is current, turns on the maze reward offer, sets 10 failed rival attacks
 * as its requirement and marks the reward uncollected; every Execute writes these values again.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class OfferRewardForBuildingMaze : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return IsCurrentScene("PassageBoardEditorScene");
        }

        public override void Execute()
        {
            EnableQuestion();
            MainStoryProvider.Instance.PersistState();
        }

        private void EnableQuestion()
        {
            O.EditorExplanation.OfferRewardForBuildingMaze = true;
            O.EditorExplanation.NumberOfFailedRivalAttacksNeededForReward = 10;
            O.EditorExplanation.RewardForBuildingMazeCollected = false;
        }
    }
}
