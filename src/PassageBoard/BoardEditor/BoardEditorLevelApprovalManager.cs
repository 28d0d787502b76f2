using System;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Counts the passes of the test run of an edited level. The level is approved once it has
    /// been passed RequiredPassCount times in a row (the HUD shows one check per pass): a failed
    /// run or a restart starts the count again. When coins were left on the board at the
    /// approving pass they are sold on approval.
    /// </summary>
    public class BoardEditorLevelApprovalManager
    {
        public const int RequiredPassCount = 2;

        public static readonly BoardEditorLevelApprovalManager Instance = new BoardEditorLevelApprovalManager();

        private BoardEditorLevelApprovalManager()
        {
        }

        public event EventHandler<EventArgs> LevelPassCountChanged;

        public string LevelId { get; private set; }

        public int LevelPassCount { get; private set; }

        public bool LevelApproved
        {
            get { return LevelPassCount >= RequiredPassCount; }
        }

        public bool LevelApprovedWithSellUncollectedCoins { get; private set; }

        /// <summary>
        /// Starts a test run: the count starts again and follows this run's failures and restarts.
        /// </summary>
        public void Reset()
        {
            BoardStateEventAggregator.Instance.PlayerFailedToPass -= OnPlayerFailedToPass;
            BoardStateEventAggregator.Instance.PlayerFailedToPass += OnPlayerFailedToPass;
            BoardEditorManagementEventAggregator.Instance.RestartAliveLevelRequested -= OnRestartAliveLevelRequested;
            BoardEditorManagementEventAggregator.Instance.RestartAliveLevelRequested += OnRestartAliveLevelRequested;
            LevelId = null;
            ResetPassCount();
        }

        /// <summary>
        /// Passes of another level than the one counted so far start the count again.
        /// </summary>
        public void LevelPassed(string levelId)
        {
            if (LevelId != levelId)
            {
                LevelId = levelId;
                LevelPassCount = 0;
            }

            LevelPassCount++;
            LevelApprovedWithSellUncollectedCoins = LevelApproved &&
                BoardCollectedItemInfo.Instance.UncollectedCoins.Count > 0;
            EventRaiser.Instance.RaiseEvent(LevelPassCountChanged, EventArgs.Empty);
        }

        private void OnPlayerFailedToPass(object sender, PlayerFailedEventArgs e)
        {
            ResetPassCount();
        }

        private void OnRestartAliveLevelRequested(object sender, EventArgs e)
        {
            ResetPassCount();
        }

        private void ResetPassCount()
        {
            LevelPassCount = 0;
            LevelApprovedWithSellUncollectedCoins = false;
            EventRaiser.Instance.RaiseEvent(LevelPassCountChanged, EventArgs.Empty);
        }
    }
}
