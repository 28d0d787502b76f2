/*
 * Its CanExecute is always true, so it has no trigger condition; it turns on the intro and forbids
 * restarting a level in the executor, both undone by Level2Unlocked.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class Initialization : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return true;
        }

        public override void Execute()
        {
            EnablePlayIntro();
            DisableRestartLevelInExecutor();
            MainStoryProvider.Instance.PersistState();
        }

        private void EnablePlayIntro()
        {
            O.PlayIntro = true;
        }

        private void DisableRestartLevelInExecutor()
        {
            O.ExecutorExplanation.RestartLevelAllowed = false;
        }
    }
}
