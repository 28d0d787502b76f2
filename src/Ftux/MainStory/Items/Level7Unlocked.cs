/*
 * A removed step: it still matches level 7 on the map but Execute does nothing.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    [MainStoryRemovedStep]
    public class Level7Unlocked : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return IsCurrentLevelOnMap(7);
        }

        public override void Execute()
        {
        }
    }
}
