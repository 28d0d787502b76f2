/*
 * Matches when the level board scene shows level 2 as current: allows restarting in the executor,
 * forces a tap on the second level until Level3Unlocked clears it, and turns the intro off.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class Level2Unlocked : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return IsCurrentLevelOnMap(2);
        }

        public override void Execute()
        {
            EnableRestartLevelInExecutor();
            TeachToTapOnSecondLevel();
            DisablePlayIntro();
            MainStoryProvider.Instance.PersistState();
        }

        private void EnableRestartLevelInExecutor()
        {
            O.ExecutorExplanation.RestartLevelAllowed = true;
        }

        private void TeachToTapOnSecondLevel()
        {
            O.LevelMapExplanation.ForceToTapOnSecondLevel = true;
        }

        private void DisablePlayIntro()
        {
            O.PlayIntro = false;
        }
    }
}
