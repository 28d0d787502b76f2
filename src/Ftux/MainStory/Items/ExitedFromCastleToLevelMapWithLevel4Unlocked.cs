/*
 * Gated on a persisted flag rather than a volatile one: CanExecute is true while
 * ForceToExitFromCastle, set by TreasuryExplained, holds, and Execute clears it so CanExecute
 * turns false again, then turns on the castle upgrade panel.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class ExitedFromCastleToLevelMapWithLevel4Unlocked : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return O.CastleExplanation.ForceToExitFromCastle;
        }

        public override void Execute()
        {
            DisableExitFromCastleExplanation();
            EnableUpgradePanel();
            MainStoryProvider.Instance.PersistState();
        }

        private void DisableExitFromCastleExplanation()
        {
            O.CastleExplanation.ForceToExitFromCastle = false;
        }

        private void EnableUpgradePanel()
        {
            O.CastleExplanation.UpgradePanelInCastleEnabled = true;
        }
    }
}
