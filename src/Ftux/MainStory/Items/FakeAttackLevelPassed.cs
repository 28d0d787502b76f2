/*
 * After the first online level play starts, makes attacks cost something, lets the player leave
 * the attack scene, and prepares a fake defense log: a fake player name with fixed level, stars
 * and coins, default customization randomized, and a forced tap on Watch.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PlayerCustomization;
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class FakeAttackLevelPassed : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.FirstOnlineLevelPlayStarted;
        }

        public override void Execute()
        {
            O.AttackExplanation.AttackIsNotFree = true;
            O.AttackExplanation.ForceToTapOnAttackAndPerformAttack = false;
            O.AttackExplanation.ExitAllowedInAttackScene = true;

            O.DefenseLogExplanation.ForceToShowFakeDefenseLog = true;
            O.DefenseLogExplanation.Data.PlayerName = FakePlayerNames.Take();
            O.DefenseLogExplanation.Data.PlayerExperienceLevel = 3;
            O.DefenseLogExplanation.Data.StarCount = 2;
            O.DefenseLogExplanation.Data.PrincessTaken = false;
            O.DefenseLogExplanation.Data.CoinsTaken = 100;
            O.DefenseLogExplanation.Data.Customization = GameManager.Instance.PlayerCustomizationShop.DefaultPlayerCustomizationSettingsAsDictionaryCopy;
            // Randomize gets the dictionary already stored in Data.Customization and nothing is
            // assigned back, so any change it makes must be to that dictionary.
            PlayerCustomizationRandomizer.Randomize(O.DefenseLogExplanation.Data.Customization, 0.33f);
            O.DefenseLogExplanation.Data.ForceToTapOnWatch = true;
            MainStoryProvider.Instance.PersistState();
        }
    }
}
