/*
 * When the player postpones building a maze, stops forcing a tap on the editor but leaves the
 * reward offer as it is.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class BuildingMazePostponed : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.BuildingMazePostponed;
        }

        public override void Execute()
        {
            O.EditorExplanation.ForceToTapOnEditor = false;
            MainStoryProvider.Instance.PersistState();
        }
    }
}
