/*
 * At level 4 on the map, opens the castle, forces a tap on it and the entry of its name, and
 * undoes the princess lottery that Level3Unlocked set up.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class Level4Unlocked : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return IsCurrentLevelOnMap(4);
        }

        public override void Execute()
        {
            EnableCastle();
            ForceToCastle();
            ForceToEnterCastleName();
            DisableFakePrincessLottery();
            MainStoryProvider.Instance.PersistState();
        }

        private void EnableCastle()
        {
            O.CastleExplanation.CastleEnabled = true;
        }

        private void ForceToCastle()
        {
            O.CastleExplanation.ForceToTapOnCastle = true;
        }

        private void ForceToEnterCastleName()
        {
            O.CastleExplanation.ForceToEnterCastleName = true;
        }

        private void DisableFakePrincessLottery()
        {
            O.PrincessWakeupExplanation.ForceToGivePrincess = false;
            // Back to 0 alongside ForceToGivePrincess turning false, the default value of an int
            // property.
            O.PrincessWakeupExplanation.ForcedGivenPrincessRank = 0;
            O.PrincessWakeupExplanation.ForceToTapWakeUpAtDoorsScreen = false;
        }
    }
}
