/*
 * Ends the leaderboards step forced by FirstPrincessWokenUpAndPrizeGiven and starts the wardrobe
 * step, forcing both a wardrobe tap and wearing the red headband; WardrobeExplained clears both.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class LeaderboardsExplained : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.LeaderboardsExplained;
        }

        public override void Execute()
        {
            StopLeaderboardsExplanation();
            EnableWardrobeExplanation();
            MainStoryProvider.Instance.PersistState();
        }

        private void StopLeaderboardsExplanation()
        {
            O.CastleExplanation.ForceToTapOnLeaderboards = false;
        }

        private void EnableWardrobeExplanation()
        {
            // These go through the nested WardrobeExplanation object, so CastleExplanationV2 must
            // provide it non-null.
            O.CastleExplanation.WardrobeExplanation.ForceToTapOnWardrobe = true;
            O.CastleExplanation.WardrobeExplanation.ForceToWearRedHeadband = true;
        }
    }
}
