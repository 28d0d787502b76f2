/*
 * Closes the princess wake-up explanation once the princess is awake and the prize given: clears
 * the bedroom and speed-up forcing from CastleNameEntered and the red headband prize, re-enables
 * the wake-up timer that Level3Unlocked disabled, then forces a tap on leaderboards.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class FirstPrincessWokenUpAndPrizeGiven : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.PrincessWokenUpAndPrizeGiven;
        }

        public override void Execute()
        {
            StopTeachBedroom();
            StopFakePrincessPrize();
            EnableLeaderboardsExplanation();
            MainStoryProvider.Instance.PersistState();
        }

        private void StopTeachBedroom()
        {
            O.PrincessWakeupExplanation.ForceToTapOnBedroom = false;
            O.PrincessWakeupExplanation.ForceToSpeedUpWakeUpForGivenCurrency = false;
        }

        private void StopFakePrincessPrize()
        {
            O.PrincessWakeupExplanation.ForceToGiveRedHeadbandForWakingUpPrincess = false;
            O.PrincessWakeupExplanation.DisableWakeUpTimer = false;
        }

        private void EnableLeaderboardsExplanation()
        {
            O.CastleExplanation.ForceToTapOnLeaderboards = true;
        }
    }
}
