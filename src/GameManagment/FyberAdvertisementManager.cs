/*
 * Drives Fyber interstitials and rewarded videos through the SDK's static callbacks. Initialize
 * subscribes the handlers and starts the SDK with the server profile id as user id. After that,
 * Startup requests missing formats, OnAdAvailable stores the ad that arrives for each format, and
 * the Show methods start a stored ad. Availability simply means an ad object is held; it is
 * cleared when the ad starts or when the SDK reports none, and a new request follows each showing.
 * Results go to analytics and are re-raised as this class's events through the event raiser.
 */
using FyberPlugin;

using Passage.Assets.Scripts.GameManagment;

using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
	public class FyberAdvertisementManager : IAdvertisementManager
	{
		private const string AppId = "YOUR_FYBER_APP_ID";

		private const string SecurityToken = "YOUR_FYBER_SECURITY_TOKEN";

		private readonly IServerManager _serverManager;

		private readonly IAnalyticsManager _analyticsManager;

		private readonly IEventRaiser _eventRaiser;

		private Ad _interstitialAd;

		private Ad _rewarderVideoAd;

		/// <summary>
		/// Set after one retry for a format comes back unavailable, so a second unavailable reply
		/// does not trigger a retry loop; cleared once an ad arrives or the retry also comes back unavailable.
		/// </summary>
		private bool errorRequestRewardedVideo;

		/// <summary>
		/// Interstitial counterpart of errorRequestRewardedVideo, following the same one-retry
		/// rule.
		/// </summary>
		private bool errorRequestInterstitial;

		public FyberAdvertisementManager(IServerManager serverManager, IAnalyticsManager analyticsManager, IEventRaiser eventRaiser)
		{
			_serverManager = serverManager;
			_analyticsManager = analyticsManager;
			_eventRaiser = eventRaiser;
		}

		public event System.EventHandler<System.EventArgs> OnInterstitialFinished;

		public event System.EventHandler<EventArgs<bool>> OnRewarderVideoFinished;

		public void Initialize()
		{
			// Each call subscribes again, so calling Initialize twice would run every handler
			// twice per callback.
			FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
			FyberCallback.AdAvailable += OnAdAvailable;
			FyberCallback.AdNotAvailable += OnAdNotAvailable;
			FyberCallback.RequestFail += OnRequestFail;

			FyberCallback.AdStarted += OnAdStarted;
			FyberCallback.AdFinished += OnAdFinished;

			// Reads _serverManager.Data.ProfileId, so the server data must be available before
			// Initialize runs.
			Settings settings = Fyber
					.With(AppId)
					.WithSecurityToken(SecurityToken)
					.WithUserId(_serverManager.Data.ProfileId)
					.Start();
		}

		/// <summary>
		/// Requests only the formats that have no ad in hand and have no retry in flight.
		/// </summary>
		public void Startup()
		{
			if (!IsInterstitialAvailable() && !errorRequestInterstitial)
			{
				RequestInterstitial();
			}

			if (!IsRewardedVideoAvailable() && !errorRequestRewardedVideo)
			{
				RequestRewardedVideo();
			}
		}

		public void ShowInterstitial()
		{
			if (_interstitialAd != null)
			{
				_interstitialAd.Start();
			}
		}

		public bool IsInterstitialAvailable()
		{
			return !(_interstitialAd == null);
		}

		public void ShowRewardedVideo()
		{
			if (_rewarderVideoAd != null)
			{
				_rewarderVideoAd.Start();
			}
		}

		public bool IsRewardedVideoAvailable()
		{
			return !(_rewarderVideoAd == null);
		}

		private void OnNativeExceptionReceivedFromSDK(string error)
		{
			Debug.Log("Fyber error: " + error);
		}

		private void OnAdAvailable(Ad ad)
		{
			switch (ad.AdFormat)
			{
				case AdFormat.INTERSTITIAL:
					_interstitialAd = ad;
					errorRequestInterstitial = false;
					Debug.Log("Fyber OnAdAvailable: INTERSTITIAL");
					break;
				case AdFormat.REWARDED_VIDEO:
					_rewarderVideoAd = ad;
					errorRequestRewardedVideo = false;
					Debug.Log("Fyber OnAdAvailable: REWARDED_VIDEO");
					break;
			}
		}

		private void OnAdNotAvailable(AdFormat adFormat)
		{
			switch (adFormat)
			{
				case AdFormat.INTERSTITIAL:
					_interstitialAd = null;
					Debug.Log("Fyber OnAdNotAvailable: INTERSTITIAL");
					// Retries once per failure streak: the flag is set before the request so a
					// second unavailable reply stops here and clears the flag for a later Startup.
					if (!errorRequestInterstitial)
					{
						errorRequestInterstitial = true;
						RequestInterstitial();
					}
					else
					{
						errorRequestInterstitial = false;
					}
					break;
				case AdFormat.REWARDED_VIDEO:
					_rewarderVideoAd = null;
					Debug.Log("Fyber OnAdNotAvailable: REWARDED_VIDEO");
					if (!errorRequestRewardedVideo)
					{
						errorRequestRewardedVideo = true;
						RequestRewardedVideo();
					}
					else
					{
						errorRequestRewardedVideo = false;
					}
					break;
			}
		}

		private void OnRequestFail(RequestError error)
		{
			Debug.Log("Fyber OnRequestError: " + error.Description);
		}

		private void OnAdStarted(Ad ad)
		{
			switch (ad.AdFormat)
			{
				// An interstitial is dropped and a new one requested as soon as it starts, and
				// OnInterstitialFinished is raised at that point rather than after the ad closes.
				case AdFormat.INTERSTITIAL:
					_analyticsManager.InterstitialStartEvent();
					_interstitialAd = null;
					_analyticsManager.InterstitialShowedEvent();
					RequestInterstitial();
					_eventRaiser.RaiseEvent(OnInterstitialFinished, () => new System.EventArgs());
					break;
				// A started rewarded video only clears the held ad; the new request and the
				// finished event wait for OnAdFinished.
				case AdFormat.REWARDED_VIDEO:
					_analyticsManager.RewardingVideoClickedEvent();
					_rewarderVideoAd = null;
					break;
			}
		}

		private void OnAdFinished(AdResult result)
		{
			AdFormat adFormat = result.AdFormat;
			switch (adFormat)
			{
				case AdFormat.INTERSTITIAL:
					break;
				case AdFormat.REWARDED_VIDEO:
					RequestRewardedVideo();
					// Only the message CLOSE_FINISHED counts as a watched video; any other message
					// still raises OnRewarderVideoFinished, but with false.
					bool res = result.Message == "CLOSE_FINISHED";
					if (res)
					{
						_analyticsManager.RewardingVideoShowedEvent();
					}
					_eventRaiser.RaiseEvent(OnRewarderVideoFinished, () => new EventArgs<bool>(res));
					break;
			}
		}

		/// <summary>
		/// Each request uses a fresh requester, and the reply arrives later through OnAdAvailable
		/// or OnAdNotAvailable.
		/// </summary>
		private void RequestInterstitial()
		{
			InterstitialRequester.Create().Request();
		}

		private void RequestRewardedVideo()
		{
			RewardedVideoRequester.Create().Request();
		}
	}
}
