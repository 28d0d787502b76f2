/*
 * Holds the player counters returned at startup as InitializeGameResponse.PlayerStatistics:
 * scores, matchmaking scores, win, loss, attempt and skip counts for attack and defense, princess
 * figures and the current offline level.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class PlayerStatisticsData
    {
        public PlayerStatisticsData()
        {
        }

        /// <summary>
        /// These keys mix PascalCase (AttackScore), an MM_ prefix and upper snake case
        /// (DEFENSE_LOSS), unlike the camelCase used in the other classes; the C# names can be
        /// anything, and only the attribute string has to match.
        /// </summary>
        [FullSerializer.fsProperty("AttackScore")]
        public int AttackScore { get; set; }

        [FullSerializer.fsProperty("DefenseScore")]
        public int DefenseScore { get; set; }

        [FullSerializer.fsProperty("MM_AttackScore")]
        public int MatchmakingAttackScore { get; set; }

        [FullSerializer.fsProperty("MM_DefenseScore")]
        public int MatchmakingDefenseScore { get; set; }

        [FullSerializer.fsProperty("DEFENSE_LOSS")]
        public int DefenseLoss { get; set; }

        [FullSerializer.fsProperty("DEFENSE_ATTEMPTS")]
        public int DefenseAttempts { get; set; }

        [FullSerializer.fsProperty("DEFENSE_WIN")]
        public int DefenseWin { get; set; }

        [FullSerializer.fsProperty("ATTACK_LOSS")]
        public int AttackLoss { get; set; }

        [FullSerializer.fsProperty("DEFENSE_LOSS_COINS")]
        public int DefenseLossCoins { get; set; }

        [FullSerializer.fsProperty("ATTACK_SKIPPED")]
        public int AttackSkipped { get; set; }

        [FullSerializer.fsProperty("ATTACK_WIN")]
        public int AttackWin { get; set; }

        [FullSerializer.fsProperty("PRINCESS_COUNT")]
        public int PrincessCount { get; set; }

        /// <summary>
        /// CurrentOfflineLevel is an int here but a string in PlayerSummaryData, so one cannot be
        /// assigned to the other without conversion.
        /// </summary>
        [FullSerializer.fsProperty("CURRENT_OFFLINE_LEVEL")]
        public int CurrentOfflineLevel { get; set; }

        [FullSerializer.fsProperty("DEFENSE_SKIPPED")]
        public int DefenseSkipped { get; set; }

        [FullSerializer.fsProperty("DEFENSE_LOSS_PRINCESS")]
        public int DefenseLossPrincess { get; set; }

        [FullSerializer.fsProperty("ATTACK_ATTEMPTS")]
        public int AttackAttempts { get; set; }
    }
}
