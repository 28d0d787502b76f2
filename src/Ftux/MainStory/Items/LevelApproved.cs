/*
 * Once the player's level is approved, ends the editor forcing and double approval explanation,
 * records approval, and opens attacks with a forced tap while leaving the attack scene stays
 * blocked until FakeAttackLevelPassed allows it.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class LevelApproved : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.LevelApproved;
        }

        public override void Execute()
        {
            O.EditorExplanation.ForceToTapOnEditor = false; 
            O.EditorExplanation.ExplainDoubleApprovalOnSave = false;
            O.EditorExplanation.LevelApproved = true;
            O.AttackExplanation.AttackEnabled = true;
            O.AttackExplanation.ForceToTapOnAttackAndPerformAttack = true;
            O.AttackExplanation.ExitAllowedInAttackScene = false;
            MainStoryProvider.Instance.PersistState();
        }
    }
}
