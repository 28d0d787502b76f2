/*
 * Shows the player's attack and defense scores and a leaderboard button in the HUD. Start shows
 * the body only in LevelBoardScene or CastleScene and hides it elsewhere. The body is shown again
 * whenever the level-pass reward UI raises Showed. ChangeAttackScoreWithDelay stores a new attack
 * score, and Update writes it to the text once a one-second countdown runs out.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.LevelCompleted;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI.Hud
{
	public class ScoreIndicatorBehavior : MonoBehaviour
	{
		public GameObject Body;
		public Button ShowLeaderboardsButton;
		public Text AttackScoreText;
		public Text DefenseScoreText;

		public static ScoreIndicatorBehavior Current { get; private set; }

		IPlayerStatisticsManager PlayerStatistics
		{
			get { return GameManager.Instance.PlayerStatistics; }
		}

		void Awake()
		{
			Current = this;
		}

		// Use this for initialization
		void Start()
		{
			var sceneName = SceneManager.GetActiveScene().name;
			var condition = sceneName == "LevelBoardScene" || sceneName == "CastleScene";
			if (condition)
			{
				Show();
			}
			else
			{
				Hide();
			}

			LevelPassRewardUiBehavior.Showed += LevelPassRewardUiBehavior_Showed;
		}

		/// <summary>
		/// Pending attack score and its countdown. A second call before the timer ends replaces the
		/// value and restarts the one-second wait.
		/// </summary>
		private float _newAttackScore = 0;
		private float _newAttackScoreTimer = 0;
		private bool _newAttackScoreTimerOn = false;
		// Update is called once per frame
		void Update()
		{
			if (_newAttackScoreTimerOn)
			{
				// Counting down with frame time makes the delay frame-rate independent: at 60 fps
				// the text changes after about 60 frames.
				_newAttackScoreTimer -= Time.deltaTime;
				if (_newAttackScoreTimer <= 0)
				{
					AttackScoreText.text = _newAttackScore.ToString();
					_newAttackScoreTimerOn = false;
				}
			}
		}

		private void OnDestroy()
		{
			LevelPassRewardUiBehavior.Showed -= LevelPassRewardUiBehavior_Showed;
		}

		public void UE_ButtonClicked()
		{
			UiManager.Instance.ShowLeaderboardsUi(null);
		}

		private void LevelPassRewardUiBehavior_Showed(object sender, EventArgs e)
		{
			Show();
		}

		public void ChangeAttackScoreWithDelay(int score)
		{
			_newAttackScoreTimerOn = true;
			_newAttackScoreTimer = 1;
			_newAttackScore = score;
		}

		void Show()
		{
			Body.SetActive(true);
			// Scores are read fresh from the statistics manager each time the body is shown.
			AttackScoreText.text = PlayerStatistics.AttackScore.ToString();
			DefenseScoreText.text = PlayerStatistics.DefenseScore.ToString();

			var sceneName = SceneManager.GetActiveScene().name;
			// In other scenes the Button component is disabled, so it ignores clicks, even when
			// the reward UI shows the body.
			ShowLeaderboardsButton.enabled = sceneName == "LevelBoardScene" || sceneName == "CastleScene";
		}

		void Hide()
		{
			Body.SetActive(false);
		}
	}
}
