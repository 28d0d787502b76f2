/*
 * Clears the forced start tap at the bedroom screen; only when the current scene is CastleScene
 * does it also force the currency speed-up, which CastleNameEntered sets as well.
 */
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class FirstPrincessStartedWakingUp : MainStoryStoryItem
    {
        public override bool CanExecute()
        {
            return V.PrincessStartedWakingUp;
        }

        public override void Execute()
        {
            O.PrincessWakeupExplanation.ForceToTapStartWakeUpAtBedroomScreen = false;
            if (IsCurrentScene("CastleScene"))
            {
                O.PrincessWakeupExplanation.ForceToSpeedUpWakeUpForGivenCurrency = true;
            }
            MainStoryProvider.Instance.PersistState();
        }
    }
}
