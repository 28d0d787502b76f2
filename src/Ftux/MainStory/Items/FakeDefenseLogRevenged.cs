/*
 * Ends the fake defense log once it is revenged, clearing the Revenge tap that
 * FakeDefenseLogWatched forced, and turns on daily rewards and editor item unlock notifications.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class FakeDefenseLogRevenged : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.FakeDefenseLogRevenged;
        }

        public override void Execute()
        {
            O.DefenseLogExplanation.ForceToShowFakeDefenseLog = false;
            O.DefenseLogExplanation.Data.ForceToTapOnRevenge = false;
            O.DailyRewardingEnabled = true;
            O.EditorExplanation.EditorItemUnlockedNotificationEnabled = true;
            MainStoryProvider.Instance.PersistState();
        }
    }
}
