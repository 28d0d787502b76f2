/*
 * Fills a HUD bar with the share of the board's coins collected. Each CoinsCollected event adds
 * one, whatever its payload, and the bar shows collected divided by
 * BoardCollectedItemInfo.Instance.CoinsCount, so 3 of 12 gives 0.25. BoardBuildDone resets the
 * count and the bar for a new board. The subscriptions last from Awake to OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Passage.Assets.Scripts.PassageBoard;

namespace Passage.Assets.Scripts.UI.Hud
{
    public class CollectedMoneyIndicatorBehavior : MonoBehaviour
    {
        public Image FillBar;

        private int _maxLevelCoins;
        private int _collectedCoins;

        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awakened indicator.
        /// </summary>
        public static CollectedMoneyIndicatorBehavior Current { get; private set; }

        private void Awake()
        {
            Current = this;
            BoardStateEventAggregator.Instance.CoinsCollected += OnCoinsCollected;
            BoardStateEventAggregator.Instance.BoardBuildDone += OnBoardBuildDone;
        }

        private void OnDestroy()
        {
            BoardStateEventAggregator.Instance.CoinsCollected -= OnCoinsCollected;
            BoardStateEventAggregator.Instance.BoardBuildDone -= OnBoardBuildDone;
        }

        void OnCoinsCollected(object sender, EventArgs<int> e)
        {
            _collectedCoins++;
            float fillAmount = (float)_collectedCoins / (float)BoardCollectedItemInfo.Instance.CoinsCount;
            FillBar.fillAmount = fillAmount;
        }

        void OnBoardBuildDone(object sender, System.EventArgs e)
        {
            _collectedCoins = 0;
            FillBar.fillAmount = 0;
        }
    }
}
