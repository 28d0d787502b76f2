/*
 * Declares ad control, with an availability check and a show call for each ad kind. Results come
 * back through events, and the rewarded-video event carries a bool.
 */
using System;
using Passage.Assets.Scripts;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IAdvertisementManager
    {
        void Initialize();
        void Startup();
        void ShowInterstitial();
        bool IsInterstitialAvailable();
        event EventHandler<EventArgs> OnInterstitialFinished;

        void ShowRewardedVideo();
        bool IsRewardedVideoAvailable();
        event EventHandler<EventArgs<bool>> OnRewarderVideoFinished;
    }
}
