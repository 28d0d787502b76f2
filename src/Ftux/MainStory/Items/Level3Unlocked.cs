/*
 * With level 3 current on the map, stops forcing the second level tap and sets up a fixed princess
 * lottery: giving a princess is forced with rank set to 2, taps at the doors and bedroom screens
 * are forced, and the wake-up timer is disabled.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class Level3Unlocked : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return IsCurrentLevelOnMap(3);
        }

        public override void Execute()
        {
            StopTeachToTapOnSecondLevel();
            EnableFakePrincessLottery();
            O.PrincessWakeupExplanation.ForceToTapStartWakeUpAtBedroomScreen = true;
            O.PrincessWakeupExplanation.DisableWakeUpTimer = true;
            MainStoryProvider.Instance.PersistState();
        }

        private void StopTeachToTapOnSecondLevel()
        {
            O.LevelMapExplanation.ForceToTapOnSecondLevel = false;
        }

        private void EnableFakePrincessLottery()
        {
            O.PrincessWakeupExplanation.ForceToGivePrincess = true;
            O.PrincessWakeupExplanation.ForcedGivenPrincessRank = 2;
            O.PrincessWakeupExplanation.ForceToTapWakeUpAtDoorsScreen = true;
        }
    }
}
