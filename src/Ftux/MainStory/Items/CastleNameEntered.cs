/*
 * Once a castle name is entered, clears the forced name entry that Level4Unlocked set, then forces
 * bedroom taps and a currency speed-up of the wake-up and arranges a red headband as the wake-up
 * prize; FirstPrincessWokenUpAndPrizeGiven undoes these.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class CastleNameEntered : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.CastleNameEntered;
        }

        public override void Execute()
        {
            DontForceToEnterCastleName();
            TeachBedroom();
            SetupFakePrincessPrize();
            MainStoryProvider.Instance.PersistState();
        }

        private void DontForceToEnterCastleName()
        {
            O.CastleExplanation.ForceToEnterCastleName = false;
        }

        private void TeachBedroom()
        {
            O.PrincessWakeupExplanation.ForceToTapOnBedroom = true;
            O.PrincessWakeupExplanation.ForceToSpeedUpWakeUpForGivenCurrency = true;
        }

        private void SetupFakePrincessPrize()
        {
            O.PrincessWakeupExplanation.ForceToGiveRedHeadbandForWakingUpPrincess = true;
        }
    }
}
