/*
 * Runs the level-complete summary as a chain of count-up stages: score, then coins, then
 * experience, then an optional princess reward, and finally the restart and next buttons.
 * SetConfiguration must run before Show, because Show reads the stored level summary to start the
 * score count and star animations. Each stage's done handler starts the next one. It does so on
 * the counter's IncrementedValueDone event, or at once when the value is zero. SpeedUp and the
 * controller A button jump ahead one stage per call, and a rewarded video can double the coins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.GameManagment.Enums;
using UE = UnityEngine;

namespace Passage.Assets.Scripts.UI.LevelCompleted
{
	public class LevelPassSummaryUiBehaviour : UiBehaviour
	{
		public Text Title;
		public IncrementTextBehaviour Score;
		public IncrementTextBehaviour ExperienceScore;
		public IncrementTextBehaviour CoinsScore;
		public UE.GameObject ExperienceScorePanel;
		public UE.GameObject CoinsScorePanel;
		public UE.GameObject BestLabel;
		public Image CoinsIcon;
		public Image ExpIcon;
		public UE.GameObject DoubleRewardButton;
		public UE.GameObject RestartButton;
		public UE.GameObject NextButton;
		public LeaderboardUiBehaviour leaderboardUiPrefab;
		public GameObject leaderboardPanel;

		private Animator _levelSummaryAnimator;
		private LevelBoardSummary _level;
		private LeaderboardUiBehaviour _leaderboard;
		/// <summary>
		/// Coins shown and used for doubling; already doubled when the DoubleCoins booster is
		/// selected.
		/// </summary>
		private int _coinsValue;
		/// <summary>
		/// Set as each stage ends; SpeedUp reads them to decide which stage to finish next.
		/// </summary>
		private bool _starsFinish;
		private bool _scoreFinish;
		private bool _coinsFinish;
		private bool _experienceFinish;

		protected override void Awake()
		{
			base.Awake();
			_levelSummaryAnimator = GetComponent<Animator>();
		}

		/// <summary>
		/// Removes the handlers added in Start; the controller manager is a shared instance, so its
		/// events would otherwise still reference this object.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			Score.IncrementedValueDone -= ScoreOnIncrementedValueDone;
			ExperienceScore.IncrementedValueDone -= ExpOnIncrementedValueDone;
			CoinsScore.IncrementedValueDone -= CoinsOnIncrementedValueDone;
			XBoxControllerManager.Instance.ButtonAPressed -= OnPlayNextLevelRequested;
			XBoxControllerManager.Instance.ButtonYPressed -= OnRestartLevelRequested;
		}

		public override void Start()
		{
			base.Start();
			DisableHideControl = true;
			SoundController.Instance.MuteGameplayMixer();
			Score.IncrementedValueDone += ScoreOnIncrementedValueDone;
			ExperienceScore.IncrementedValueDone += ExpOnIncrementedValueDone;
			CoinsScore.IncrementedValueDone += CoinsOnIncrementedValueDone;
			XBoxControllerManager.Instance.ButtonAPressed += OnPlayNextLevelRequested;
			XBoxControllerManager.Instance.ButtonYPressed += OnRestartLevelRequested;
		}
		protected override void Show(IUiObject parent, bool showAnimation)
		{
			base.Show(parent, showAnimation);

			SetScore(_level.Result);
			SetStars(_level.Result);
			_levelSummaryAnimator.SetBool("AnimationStart", true);
		}
		public override UiObjectType ObjectType
		{
			get { return UiObjectType.Modal; }
		}

		#region Configuration

		/// <summary>
		/// Stores the summary and works out the coin figure, e.g. 15 coins with the DoubleCoins
		/// booster gives 30. The leaderboard is created on the first call and re-initialised for
		/// this level on later ones.
		/// </summary>
		public void SetConfiguration(LevelBoardSummary levelBoardSummary)
		{
			_level = levelBoardSummary;
			Title.text = _level.Name;
			_coinsValue = _level.Result.Coins;

			if (BoardSelectedBoosterManager.Instance.SelectedBoosters.Contains(BoosterTypes.DoubleCoins))
			{
				_coinsValue = _coinsValue * 2;
			}
			InstantiateLeaderboard();
		}

		#region Leaderboards
		private void InstantiateLeaderboard()
		{
			if(_leaderboard==null)
			{
				_leaderboard = Instantiate<LeaderboardUiBehaviour>(leaderboardUiPrefab);
				_leaderboard.transform.SetParent(leaderboardPanel.transform, false);
			}

			_leaderboard.Initialize(_level.LevelId, this, false);
		}
		#endregion

		#region Score

		private void SetScore(LevelPointResult point)
		{
			Score.SetValue(0);
			Score.IncrementValue(point.Score);
		}

		#endregion

		#region Stars

		/// <summary>
		/// Each threshold sets one more animator flag, so 2 stars sets Star1 and Star2 and leaves
		/// Star3 as it was.
		/// </summary>
		private void SetStars(LevelPointResult point)
		{
			if (point.Stars > 0)
				_levelSummaryAnimator.SetBool("Star1", true);

			if (point.Stars > 1)
				_levelSummaryAnimator.SetBool("Star2", true);

			if (point.Stars > 2)
				_levelSummaryAnimator.SetBool("Star3", true);

			StartCoroutine(SetStarsAudio(point.Stars));
		}

		/// <summary>
		/// Plays one sound per earned star, staggered so 3 stars sound at 0, 1 and 1.8 seconds.
		/// </summary>
		private System.Collections.IEnumerator SetStarsAudio(int stars)
		{
			if (stars > 0)
			{
				SoundController.Instance.PlayOneStarSummary();
				yield return new WaitForSeconds(1f);

				if (stars > 1)
				{
					SoundController.Instance.PlayTwoStarsSummary();
					yield return new WaitForSeconds(0.8f);

					if (stars > 2)
					{
						SoundController.Instance.PlayThreeStarsSummary();
					}
				}
			}
		}

		/// <summary>
		/// Animation event; the stars count as finished once an event's starId reaches the earned
		/// count, so with 2 stars starId 1 leaves the flag clear and starId 2 sets it.
		/// </summary>
		[UsedImplicitly]
		public void StarAnimationEnd(int starId)
		{
			if (_level.Result.Stars <= starId)
				_starsFinish = true;
		}

		#endregion

		#region Score incremental animation

		private void ScoreOnIncrementedValueDone(object sender, EventArgs eventArgs)
		{
			ScoreValueDone();
		}

		/// <summary>
		/// Ends the score stage and is also called straight from SpeedUp. A score equal to the
		/// record still shows the best label. With zero coins the icon is greyed and CoinsValueDone
		/// is called directly instead of starting the coin counter.
		/// </summary>
		private void ScoreValueDone()
		{
			_scoreFinish = true;
			SoundController.Instance.PlayPointsDoneSummary();

			if (_level.RecordPointScore <= _level.Result.Score)
			{
				BestLabel.SetActive(true);
			}

			CoinsScorePanel.SetActive(true);
			CoinsScore.SetValue(0);

			if (_coinsValue > 0)
			{
				CoinsScore.IncrementValue(_coinsValue);
			}
			else
			{
				CoinsIcon.color = new UE.Color(0.63f, 0.63f, 0.63f, 0.63f);
				CoinsValueDone();
			}
			_levelSummaryAnimator.SetBool("ShowLeaderBoard", true);
		}

		#endregion

		#region Coins incremental animation

		private void CoinsOnIncrementedValueDone(object sender, EventArgs eventArgs)
		{
			CoinsValueDone();
		}

		/// <summary>
		/// Ends the coins stage. The double-reward button appears only when coins were earned and a
		/// rewarded video is ready. Experience then follows the same zero-skips-ahead pattern as
		/// coins.
		/// </summary>
		private void CoinsValueDone()
		{
			_coinsFinish = true;
			SoundController.Instance.PlayMoneyDoneSummary();

			if (_coinsValue > 0 && GameManager.Instance.Advertisement.IsRewardedVideoAvailable())
			{
				DoubleRewardButton.SetActive(true);
			}

			ExperienceScorePanel.SetActive(true);
			ExperienceScore.SetValue(0);

			if (_level.Result.Experience > 0)
			{
				ExperienceScore.IncrementValue(_level.Result.Experience);
			}
			else
			{
				ExpIcon.color = new UE.Color(0.63f, 0.63f, 0.63f, 0.63f);
				ExperienceValueDone();
			}
		}

		#endregion

		#region Experience incremental animation

		private void ExpOnIncrementedValueDone(object sender, EventArgs eventArgs)
		{
			ExperienceValueDone();
		}

		/// <summary>
		/// Last counting stage: a princess reward hands control to the animator, whose event calls
		/// PrincessRewardFinished; any other reward, or none, shows the buttons now.
		/// </summary>
		private void ExperienceValueDone()
		{
			_experienceFinish = true;
			SoundController.Instance.PlayExperienceDoneSummary();

			if (_level.Reward != null && _level.Reward.Type == LevelPassRewardType.Princess)
			{
				_levelSummaryAnimator.SetBool("ShowPrincessReward", true);
			}
			else
			{
				PrincessRewardFinished();
			}
		}

		#endregion

		#region Princess Reward
		
		[UsedImplicitly]
		public void PrincessRewardFinished()
		{
			ShowButtons();
		}

		#endregion
		
		#region Buttons

		/// <summary>
		/// Without the double-reward button, the restart and next buttons are moved and tilted into
		/// a fixed layout. Restart is shown only for a level with a non-empty id, matching the
		/// guard in Restart.
		/// </summary>
		private void ShowButtons()
		{
			if (!DoubleRewardButton.activeInHierarchy)
			{
				RectTransform restartBtnrectTransform = (RestartButton.GetComponent<RectTransform>());
				RectTransform nextBtnrectTransform = (NextButton.GetComponent<RectTransform>());
				
				restartBtnrectTransform.anchoredPosition = new UE.Vector3(-200, -355, 0);
				restartBtnrectTransform.transform.rotation = Quaternion.AngleAxis(3, Vector3.back);

				nextBtnrectTransform.anchoredPosition = new UE.Vector3(300, -420, 0);
				nextBtnrectTransform.transform.rotation = Quaternion.AngleAxis(3.5f, Vector3.forward);
			}
			RestartButton.gameObject.SetActive(!string.IsNullOrEmpty(_level.LevelId));
			NextButton.gameObject.SetActive(true);
		}

		/// <summary>
		/// Removing the handler before adding it keeps a single handler, even if the button is
		/// pressed again before a video ends.
		/// </summary>
		public void DoubleReward()
		{
			if (GameManager.Instance.Advertisement.IsRewardedVideoAvailable())
			{
				int levelNumber = GameManager.Instance.Level.GetLevelNumberById(_level.LevelId);

				GameManager.Instance.Analytics.LevelRewardingVideoClickedEvent(levelNumber);

				GameManager.Instance.Advertisement.OnRewarderVideoFinished -= Advertisement_OnRewarderVideoFinished;
				GameManager.Instance.Advertisement.OnRewarderVideoFinished +=Advertisement_OnRewarderVideoFinished;

				GameManager.Instance.Advertisement.ShowRewardedVideo();
			}
		}

		/// <summary>
		/// Unsubscribes first so one result is handled once. On success the counter shows double
		/// and the store gives _coinsValue more, e.g. 30 earned shows 60 and grants another 30. A
		/// false result changes nothing.
		/// </summary>
		void Advertisement_OnRewarderVideoFinished(object sender, EventArgs<bool> e)
		{
			GameManager.Instance.Advertisement.OnRewarderVideoFinished -= Advertisement_OnRewarderVideoFinished;

			if (e.Data)
			{
				int levelNumber = GameManager.Instance.Level.GetLevelNumberById(_level.LevelId);

				GameManager.Instance.Analytics.LevelRewardingVideoShowedEvent(levelNumber);

				CoinsScore.SetValue(_coinsValue * 2);
				GameManager.Instance.Store.GiveCoins(_coinsValue, ResourceItemType.RewardedVideo, "doubleReward");
				DoubleRewardButton.SetActive(false);
				ShowButtons();
			}
		}

		#endregion

		#region Options

		/// <summary>
		/// Stars are forced to their end state at once. After that, each call finishes only the
		/// first unfinished stage. So a press during the score count jumps the score to its final
		/// value and starts the coins stage, and a press once every stage is done shows the
		/// buttons.
		/// </summary>
		public void SpeedUp()
		{
			if (!_starsFinish)
			{
				_levelSummaryAnimator.SetBool("IgnoreAnimation", true);
				_starsFinish = true;
			}

			if (!_scoreFinish)
			{
				Score.SetValue(_level.Result.Score);
				ScoreValueDone();
			}
			else if (!_coinsFinish)
			{
				CoinsValueDone();
			}
			else if (!_experienceFinish)
			{
				ExperienceValueDone();
			}
			else
			{
				PrincessRewardFinished();
			}
		}

		public void Restart()
		{
			if (!string.IsNullOrEmpty(_level.LevelId))
			{
				PlayLevel(_level.LevelId);
			}
		}

		public void PlayNextLevel()
		{
			GameManager.Instance.Navigation.LoadLevelBoard(this);
		}

		private void PlayLevel(string levelId)
		{
			LevelLoader.Instance.PlayOfflineLevel(null, levelId);
		}

		/// <summary>
		/// Controller A moves on to the level board once Next is visible, and otherwise skips ahead
		/// through SpeedUp.
		/// </summary>
		private void OnPlayNextLevelRequested(object sender, EventArgs eventArgs)
		{
			if (NextButton.gameObject.activeInHierarchy)
			{
				PlayNextLevel();
			}
			else
			{
				SpeedUp();
			}
		}

		/// <summary>
		/// Controller Y restarts only while the restart button is visible.
		/// </summary>
		private void OnRestartLevelRequested(object sender, EventArgs eventArgs)
		{
			if (RestartButton.gameObject.activeInHierarchy)
			{
				Restart();
			}
		}

		private void OnAnyButtonPressed(object sender, EventArgs e)
		{
			SpeedUp();
		}

		#endregion

		#endregion
	}
}
