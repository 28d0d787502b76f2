/*
 * Derives defense statistics from the player's counters: a failed attack is a defense win, and a
 * successful attack is a defense loss.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public class DefenseStatisticsManager : IDefenseStatisticsManager
    {
        private IPlayerStatisticsManager _playerStatistics;

        public DefenseStatisticsManager(IPlayerStatisticsManager playerStatistics)
        {
            _playerStatistics = playerStatistics;
        }

        public int TotalAttacks
        {
            get { return FailedAttacks + SuccessfulAttacks; }
        }

        public float AvgLostLivesPerAttack
        {
            // Returns 0 when there were no attacks. For example, 10 attempts with 3 losses and 2
            // wins give 5 deaths over 5 attacks, which is 1.0.
            get { return TotalAttacks == 0 ? 0 : DeathsCount/(float) TotalAttacks; }
        }

        public int FailedAttacks
        {
            get { return _playerStatistics.DefenseWin; }
        }

        public int LostCoins
        {
            get { return _playerStatistics.DefenseLossCoins; }
        }

        public int LostPrincesses
        {
            get { return _playerStatistics.DefenseLossPrincess; }
        }

        public int SuccessfulAttacks
        {
            get { return _playerStatistics.DefenseLoss; }
        }

        private int DeathsCount
        {
            // Deaths are counted as the attempts that ended in neither a win nor a loss.
            get { return _playerStatistics.DefenseAttempts - _playerStatistics.DefenseLoss - _playerStatistics.DefenseWin; }
        }
    }
}
