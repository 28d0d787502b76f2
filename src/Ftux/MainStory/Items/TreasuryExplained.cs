/*
 * Ends the castle visit steps once the treasury is explained: stops forcing the castle tap set by
 * Level4Unlocked and the treasury collection set by WardrobeExplained, and forces an exit from the
 * castle, which ExitedFromCastleToLevelMapWithLevel4Unlocked clears.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class TreasuryExplained : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.TreasuryExplained;
        }

        public override void Execute()
        {
            StopForceToMyCastle();
            DisableTreasuryExplanation();
            EnableExitFromCastleExplanation();
            MainStoryProvider.Instance.PersistState();
        }

        private void StopForceToMyCastle()
        {
            O.CastleExplanation.ForceToTapOnCastle = false;
        }

        private void DisableTreasuryExplanation()
        {
            O.CastleExplanation.ForceToCollectMoneyFromTreasury = false;
        }

        private void EnableExitFromCastleExplanation()
        {
            O.CastleExplanation.ForceToExitFromCastle = true;
        }
    }
}
