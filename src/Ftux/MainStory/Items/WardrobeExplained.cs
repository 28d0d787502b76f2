/*
 * Records in persisted data that the wardrobe was explained, clears the wardrobe tap and red
 * headband forcing that LeaderboardsExplained set, and forces money collection from the treasury
 * as the next castle step.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class WardrobeExplained : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.WardrobeExplained;
        }

        public override void Execute()
        {
            O.CastleExplanation.WardrobeExplanation.WardrobeExplained = true;
            DisableWardrobeExplanation();
            EnableTreasuryExplanation();
            MainStoryProvider.Instance.PersistState();
        }

        private void DisableWardrobeExplanation()
        {
            O.CastleExplanation.WardrobeExplanation.ForceToTapOnWardrobe = false;
            O.CastleExplanation.WardrobeExplanation.ForceToWearRedHeadband = false;
        }

        private void EnableTreasuryExplanation()
        {
            O.CastleExplanation.ForceToCollectMoneyFromTreasury = true;
        }
    }
}
