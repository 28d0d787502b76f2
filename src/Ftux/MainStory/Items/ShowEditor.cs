/*
 * With level 10 current on the map, enables the editor and forces a tap on it; its Execute makes
 * no PersistState call.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class ShowEditor : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return IsCurrentLevelOnMap(10);
        }

        public override void Execute()
        {
            EnableEditor();
            ForceToEditor();
        }

        private void EnableEditor()
        {
            O.EditorExplanation.EditorEnabled = true;
        }

        private void ForceToEditor()
        {
            O.EditorExplanation.ForceToTapOnEditor = true;
        }
    }
}
