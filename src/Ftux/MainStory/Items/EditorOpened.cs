/*
 * Marked as a removed step; it matches the editor scene but its Execute changes nothing.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    [MainStoryRemovedStep]
    public class EditorOpened : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return IsCurrentScene("PassageBoardEditorScene");
        }

        public override void Execute()
        {
        }
    }
}
