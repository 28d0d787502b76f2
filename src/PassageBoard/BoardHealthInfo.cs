using Passage.Assets.Scripts.GameManagment;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// The player's health on the board being played, which mirrors the lives in the store: Reload
    /// takes the lives balance, MaxHealth is the life capacity, and lives above it (bought or
    /// given) are boost lives. Every death or restart takes health and is a lost attempt, which
    /// costs a life and fails the level (BoardExecutorBehavior.OnPlayerLostAttempt).
    /// </summary>
    public class BoardHealthInfo
    {
        public static readonly BoardHealthInfo Instance = new BoardHealthInfo();

        private BoardHealthInfo()
        {
        }

        private static GameManager Game
        {
            get { return GameManager.Instance; }
        }

        public int MaxHealth
        {
            get { return Game.Attribute.GetMaxLifeCapacity(); }
        }

        public int CurrentHealth { get; private set; }

        /// <summary>
        /// Makes the next Reload keep the current health, so a retry goes on with what was left.
        /// The flag is used up by that Reload.
        /// </summary>
        public bool DisableReload { get; set; }

        public bool IsBoostLife()
        {
            return CurrentHealth > MaxHealth;
        }

        public void Reload()
        {
            if (DisableReload)
            {
                DisableReload = false;
                return;
            }

            CurrentHealth = Game.Store.GetLivesBalance();
            BoardStateEventAggregator.Instance.RaiseHealthChanged(CurrentHealth);
        }

        /// <summary>
        /// Empties the health without telling anyone, for boards that are only looked at.
        /// </summary>
        public void ClearInfo()
        {
            CurrentHealth = 0;
            DisableReload = false;
        }

        /// <summary>
        /// value is how much the death cost (the killer's level); the lost attempt costs one life
        /// whatever the value.
        /// </summary>
        public void TakeHealth(int value)
        {
            CurrentHealth -= value;
            if (CurrentHealth < 0)
            {
                CurrentHealth = 0;
            }

            BoardStateEventAggregator.Instance.RaiseHealthChanged(CurrentHealth);
            BoardStateEventAggregator.Instance.RaisePlayerLostAttempt(true);
        }
    }
}
