/*
 * Once the editor money is given, clears the grant that BuildingMazeChoosed queued, zeroing its
 * amount, and forces floor creation as the next editor step.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class MoneyForEditorGiven : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.MoneyForEditorGiven;
        }

        public override void Execute()
        {
            O.EditorExplanation.ForceToGiveMoneyForEditor = false;
            O.EditorExplanation.AmountOfMoneyToGiveForEditor = 0;
            O.EditorExplanation.ForceToCreateFloor = true;
            MainStoryProvider.Instance.PersistState();
        }
    }
}
