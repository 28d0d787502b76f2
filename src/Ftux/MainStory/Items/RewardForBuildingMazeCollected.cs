/*
 * Copies the volatile reward-collected signal into the persisted editor data, replacing the false
 * that OfferRewardForBuildingMaze writes.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class RewardForBuildingMazeCollected : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.RewardForBuildingMazeCollected;
        }

        public override void Execute()
        {
            O.EditorExplanation.RewardForBuildingMazeCollected = true;
            MainStoryProvider.Instance.PersistState();
        }
    }
}
