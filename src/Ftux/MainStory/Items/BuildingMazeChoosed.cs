/*
 * Reacts to the player choosing to build a maze: it withdraws the reward offer, records the
 * choice, forces a tap on the editor and queues a grant of 10000 money, then calls PersistState.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class BuildingMazeChoosed : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.BuildingMazeChoosed;
        }

        public override void Execute()
        {
            DisableQuestion();
            O.EditorExplanation.BuildingMazeChoosed = true;
            O.EditorExplanation.ForceToTapOnEditor = true;
            GiveMoneyForEditor();
            MainStoryProvider.Instance.PersistState();
        }

        private void DisableQuestion()
        {
            O.EditorExplanation.OfferRewardForBuildingMaze = false;
        }

        private void GiveMoneyForEditor()
        {
            O.EditorExplanation.ForceToGiveMoneyForEditor = true;
            // MoneyForEditorGiven resets this to 0.
            O.EditorExplanation.AmountOfMoneyToGiveForEditor = 10000;
        }
    }
}
