/*
 * After free spikes exist, stops forcing them and enables level approval, with the double approval
 * on save explained until LevelApproved clears it.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class FreeSpikesCreated : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.FreeSpikesCreated;
        }

        public override void Execute()
        {
            O.EditorExplanation.ForceToCreateFreeSpikes = false;
            O.EditorExplanation.LevelApprovalEnabled = true;
            O.EditorExplanation.ExplainDoubleApprovalOnSave = true;
            MainStoryProvider.Instance.PersistState();
        }
    }
}
