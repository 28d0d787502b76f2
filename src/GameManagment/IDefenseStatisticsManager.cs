/*
 * Exposes read-only attack counts and losses, plus a float average of lives lost per attack.
 */
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IDefenseStatisticsManager
    {
        int TotalAttacks { get; }
        int FailedAttacks { get; }
        int SuccessfulAttacks { get; }
        int LostPrincesses { get; }
        int LostCoins { get; }
        float AvgLostLivesPerAttack { get; }
    }
}
