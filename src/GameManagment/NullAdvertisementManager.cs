/*
 * Ad manager that does nothing and reports no ads available. Used as a fallback, it makes the
 * wrapper's check fall through to the other provider's answer. Its events are never raised.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class NullAdvertisementManager : IAdvertisementManager
    {
        public event System.EventHandler<System.EventArgs> OnInterstitialFinished;
        public event System.EventHandler<EventArgs<bool>> OnRewarderVideoFinished;

        public void Initialize() { }

        public void Startup() { }

        public void ShowInterstitial() { }

        public bool IsInterstitialAvailable() { return false; }

        public void ShowRewardedVideo() { }

        public bool IsRewardedVideoAvailable() { return false; }
    }
}
