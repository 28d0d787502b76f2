/*
 * Advances the editor steps: the forced floor creation set by MoneyForEditorGiven is cleared and
 * free spike creation is forced next.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class FloorCreated : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.FloorCreated;
        }

        public override void Execute()
        {
            O.EditorExplanation.ForceToCreateFloor = false;
            O.EditorExplanation.ForceToCreateFreeSpikes = true;
            MainStoryProvider.Instance.PersistState();
        }
    }
}
