/*
 * Wraps the Google Mobile Ads interstitial API behind IAdvertisementManager. Initialize loads a
 * first interstitial. ShowInterstitial shows a loaded one, immediately requests the next, and then
 * raises OnInterstitialFinished through the shared event raiser. Rewarded video is not served
 * here, so its availability check returns false.
 */
using System;

using Passage.Assets.Scripts.GameManagment;

using GoogleMobileAds.Api;

using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
	public class AdmobAdvertisementManager : IAdvertisementManager
	{
		private InterstitialAd interstitial;

		private readonly IEventRaiser _eventRaiser;

		public AdmobAdvertisementManager(IEventRaiser eventRaiser)
		{
			_eventRaiser = eventRaiser;
		}

		public event EventHandler<EventArgs> OnInterstitialFinished;

		public event EventHandler<EventArgs<bool>> OnRewarderVideoFinished;

		public void Initialize()
		{
			RequestAdMob();
		}

		public void Startup()
		{
		}

		/// <summary>
		/// Replaces the held interstitial with a new instance and starts loading it;
		/// IsInterstitialAvailable stays false until that load completes.
		/// </summary>
		private void RequestAdMob()
		{
			interstitial = null;
			string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

			interstitial = new InterstitialAd(adUnitId);


			interstitial.OnAdFailedToLoad -= OnAdFailedToLoad;
			interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
			interstitial.OnAdClosed += OnAdClosed;

			AdRequest request = new AdRequest.Builder()
							.Build();
			interstitial.LoadAd(request);
		}

		private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.Log("ADMOB ERROR " + args.Message);
		}

		private void OnAdClosed(object sender, EventArgs args)
		{
		}

		public void ShowInterstitial()
		{
			if (IsInterstitialAvailable())
			{
				interstitial.Show();
				// The next ad is requested right after Show, so the field already points at a new,
				// still-loading instance when the finished event fires.
				RequestAdMob();
				_eventRaiser.RaiseEvent(OnInterstitialFinished, () => new EventArgs());
			}
		}

		public bool IsInterstitialAvailable()
		{
			return interstitial != null && interstitial.IsLoaded();
		}

		public void ShowRewardedVideo()
		{
		}

		public bool IsRewardedVideoAvailable()
		{
			return false;
		}
	}
}
