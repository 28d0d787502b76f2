/*
 * Runs the out-of-lives dialog, which shows a countdown to the next regenerated life and offers
 * two refills: a full refill bought with gems, or lives granted after a rewarded video. The timer
 * restarts on every show and when the game resumes from pause, and the dialog closes itself if the
 * timer runs out while it is visible.
 */
namespace Passage.Assets.Scripts.UI
{
	using System;
	using GameManagment;
	using UnityEngine;
	using UnityEngine.UI;

	public class UiOutOfLifeContentBehavior : UiContentBehavior
	{
		public WaitingTimer Timer;

		public Button WatchAdsButton;
		public Button BuyLifesButton;

		public Text LivesCount;
		public Text RewardedVideoLifesCount;
		public Text GemCost;

		private int _gemCost;
		private int _livesCount;

		public override string Name
		{
			get { return "OutOfLife"; }
		}

		GameManager Game
		{
			get { return GameManager.Instance; }
		}

		void Start()
		{
			Timer.TimerDone += OnTimerDone;
			// Read once at Start, so BuyLifes always grants the capacity known at that time.
			_livesCount = Game.Attribute.GetMaxLifeCapacity();
			LivesCount.text = _livesCount.ToString();

			_gemCost = Game.Config.LifeGemCost;
			GemCost.text = _gemCost.ToString();

			RewardedVideoLifesCount.text = Game.Config.NumberOfLifesForRewardedVideo.ToString();

			GameFocusEventManager.Instance.BackFromPause += OnBackFromPause;
		}

		void OnBackFromPause(object sender, EventArgs e)
		{
			SetTimer();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Timer.TimerDone -= OnTimerDone;
			GameFocusEventManager.Instance.BackFromPause -= OnBackFromPause;
		}

		private void OnTimerDone(object sender, EventArgs e)
		{
			if (IsVisible)
			{
				Close();
			}
		}

		public void Watch()
		{
			if (Game.Advertisement.IsRewardedVideoAvailable())
			{
				Game.Analytics.LifeRewardingVideoClickedEvent();
				// Removing before adding keeps repeated taps from stacking several reward
				// handlers.
				Game.Advertisement.OnRewarderVideoFinished -= Advertisement_OnRewarderVideoFinished;
				Game.Advertisement.OnRewarderVideoFinished += Advertisement_OnRewarderVideoFinished;
				Game.Advertisement.ShowRewardedVideo();
			}
			else
			{
				// With no video available the dialog just closes.
				Close();
			}
		}

		public override void OnShow()
		{
			base.OnShow();
			SetTimer();

			// Video availability is only checked when the dialog is shown; Watch checks it again.
			WatchAdsButton.gameObject.SetActive(Game.Advertisement.IsRewardedVideoAvailable());
		}

		public void BuyLifes()
		{
			// Lives are granted only if the gems were actually taken.
			if (GameManager.Instance.StoreTaker.TakeGemsIfPossible(_gemCost, this, ResourceItemType.Shop, "regenerateLife"))
			{
				Game.Store.GiveLives(_livesCount, ResourceItemType.Shop, "regenerateLife");
				Close();
			}
		}

		private void SetTimer()
		{
			Timer.Initialize(Game.Life.GetLifeRegenerationTimeSpan(), "{0:mm}:{0:ss}");
			Timer.StartCounting();
		}


		private void Advertisement_OnRewarderVideoFinished(object sender, EventArgs<bool> e)
		{
			Game.Advertisement.OnRewarderVideoFinished -= Advertisement_OnRewarderVideoFinished;

			// An unfinished video gives nothing. A finished one gives the configured count plus a
			// bonus that grows by one each time: with a configured 1, the first video gives 1 life
			// and the next gives 2.
			if (e.Data)
			{
				Game.Analytics.LifeRewardingVideoShowedEvent();
				Game.Store.GiveLives(Game.Config.NumberOfLifesForRewardedVideo + Game.Store.BonusLivesForRewardedVideo, ResourceItemType.RewardedVideo, "rewardedVideo");
				Game.Store.BonusLivesForRewardedVideo += 1;
				Close();
			}
		}
	}
}
