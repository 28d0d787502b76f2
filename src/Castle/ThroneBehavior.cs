/*
 * Shows the player's customized avatar on the throne together with attack and defense scores.
 * Start resets the customization shop's display settings, redraws the avatar and fills both score
 * texts from PlayerStatistics. It then subscribes so that wardrobe changes redraw the avatar and
 * loaded leaderboards refresh the scores; OnDestroy removes both subscriptions. ShowLeaderboard
 * logs analytics and opens the leaderboards screen.
 */
using System;
using Passage.Assets.Scripts.Castle.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle
{
    public class ThroneBehavior : MonoBehaviour
    {
        private UiManager Ui
        {
            get { return UiManager.Instance; }
        }

        public Text AttackScoreText;
        public Text DefenseScoreText;
        public PlayerBoardObjectCustomLookBehavior ThronePlayer;

        // Use this for initialization
        void Start ()
        {
            // The reset comes before Refresh so the avatar is drawn with the reset display
            // settings.
            GameManager.Instance.PlayerCustomizationShop.ResetPlayerCustomizationDisplayInfoSettings();
            ThronePlayer.Refresh();
            RefreshScoreTexts();

            WardrobeEventAggregator.Instance.WardrobeItemChanged += OnWardrobeItemChanged;
            GameManager.Instance.Leaderboard.OnLeaderboardsLoaded += OnLeaderboardsLoaded;
        }

        void OnDestroy()
        {
            WardrobeEventAggregator.Instance.WardrobeItemChanged -= OnWardrobeItemChanged;
            GameManager.Instance.Leaderboard.OnLeaderboardsLoaded -= OnLeaderboardsLoaded;
        }

        void OnWardrobeItemChanged(object sender, EventArgs e)
        {
            ThronePlayer.Refresh();
        }

        void OnLeaderboardsLoaded(object sender, Passage.Assets.Scripts.GameManagment.GetLeaderboardsEventArgs e)
        {
            // The event data is not read; both scores are re-read from PlayerStatistics.
            RefreshScoreTexts();
        }

        public void ShowLeaderboard()
        {
            GameManager.Instance.Analytics.CastleLeaderboardOpenedEvent();
            Ui.ShowLeaderboardsUi(null);
        }

        private void RefreshScoreTexts()
        {
            AttackScoreText.text = GameManager.Instance.PlayerStatistics.AttackScore.ToString();
            DefenseScoreText.text = GameManager.Instance.PlayerStatistics.DefenseScore.ToString();
        }
    }
}
