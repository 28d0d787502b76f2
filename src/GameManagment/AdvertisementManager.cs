/*
 * Combines two IAdvertisementManager implementations into one. Interstitials come only from the
 * first (chartboost) manager and rewarded videos only from the second (unity) manager, while
 * Initialize and Startup go to both. The constructor subscribes to both inner managers' finished
 * events and re-raises them as this object's own events through the event raiser. Listeners
 * therefore subscribe once here, whichever manager produced the event.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
	public class AdvertisementManager : IAdvertisementManager
	{
		private readonly IAdvertisementManager _chartboostAdvertisementManager;

		private readonly IAdvertisementManager _unityAdvertisementManager;

		private readonly IEventRaiser _eventRaiser;

		public AdvertisementManager(
				IAdvertisementManager chartboostAdvertisementManager,
				IAdvertisementManager unityAdvertisementManager,
				IEventRaiser eventRaiser)
		{

			_eventRaiser = eventRaiser;
			
			_chartboostAdvertisementManager = chartboostAdvertisementManager;
			// The inner event args are passed through unchanged, so the bool result of a rewarded
			// video reaches outside listeners exactly as the inner manager reported it.
			_chartboostAdvertisementManager.OnInterstitialFinished += (o, e) => 
				_eventRaiser.RaiseEvent(OnInterstitialFinished, () => e);
			_chartboostAdvertisementManager.OnRewarderVideoFinished += (o, e) => 
				_eventRaiser.RaiseEvent(OnRewarderVideoFinished, () => e);

			_unityAdvertisementManager = unityAdvertisementManager;
			_unityAdvertisementManager.OnInterstitialFinished += (o, e) => 
				_eventRaiser.RaiseEvent(OnInterstitialFinished, () => e);
			_unityAdvertisementManager.OnRewarderVideoFinished += (o, e) => 
				_eventRaiser.RaiseEvent(OnRewarderVideoFinished, () => e);
		}

		public event EventHandler<EventArgs> OnInterstitialFinished;

		public event EventHandler<EventArgs<bool>> OnRewarderVideoFinished;

		/// <summary>
		/// Both managers are initialized and started, in the same order, even though each serves
		/// only one ad format here.
		/// </summary>
		public void Initialize()
		{
			_chartboostAdvertisementManager.Initialize();
			_unityAdvertisementManager.Initialize();
		}

		public void Startup()
		{
			_chartboostAdvertisementManager.Startup();
			_unityAdvertisementManager.Startup();
		}

		/// <summary>
		/// Showing is skipped silently when the first manager has nothing loaded, so no finished
		/// event is raised in that case.
		/// </summary>
		public void ShowInterstitial()
		{
			if (_chartboostAdvertisementManager.IsInterstitialAvailable())
			{
				_chartboostAdvertisementManager.ShowInterstitial();
			}
		}

		public bool IsInterstitialAvailable()
		{
			return _chartboostAdvertisementManager.IsInterstitialAvailable();
		}

		public void ShowRewardedVideo()
		{
			if (_unityAdvertisementManager.IsRewardedVideoAvailable())
			{
				_unityAdvertisementManager.ShowRewardedVideo();
			}
		}

		public bool IsRewardedVideoAvailable()
		{
			return _unityAdvertisementManager.IsRewardedVideoAvailable();
		}
	}
}
