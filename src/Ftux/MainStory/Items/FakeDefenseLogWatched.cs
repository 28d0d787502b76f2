/*
 * Moves the fake defense log from the forced Watch tap, set in FakeAttackLevelPassed, to a forced
 * Revenge tap.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class FakeDefenseLogWatched : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.FakeDefenseLogWatched;
        }

        public override void Execute()
        {
            O.DefenseLogExplanation.Data.ForceToTapOnWatch = false;
            O.DefenseLogExplanation.Data.ForceToTapOnRevenge = true;
            MainStoryProvider.Instance.PersistState();
        }
    }
}
