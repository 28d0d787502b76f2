/*
 * Read-only player statistics for attack and defense: scores, attempts, wins, losses and skips,
 * defense losses counted in coins and princesses, plus princess count and current offline level.
 * Initialize receives a PlayerStatisticsData.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IPlayerStatisticsManager
    {
        int AttackScore { get; }

        int DefenseScore { get; }

        int DefenseLoss { get; }

        int DefenseAttempts { get; }

        int DefenseWin { get; }

        int AttackLoss { get; }

        int DefenseLossCoins { get; }

        int AttackSkipped { get; }

        int AttackWin { get; }

        int PrincessCount { get; }

        int CurrentOfflineLevel { get; }

        int DefenseSkipped { get; }

        int DefenseLossPrincess { get; }

        int AttackAttempts { get; }

        void Initialize(PlayerStatisticsData playerStatistics);
    }
}
