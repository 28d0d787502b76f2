/*
 * A snapshot of a player's progress and wallet: offline level, experience points and level, coins,
 * gems, vault capacity, door count, customization items, platform and leaderboard scores. Friends,
 * leaderboard rows, online opponents and PlayerData all share this class.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class PlayerSummaryData
    {
        public PlayerSummaryData()
        {
        }

        [FullSerializer.fsProperty("currentOfflineLevel")]
        public string CurrentOfflineLevel { get; set; }

        /// <summary>
        /// ExperiencePoints is a long, while EconomyData.ExperiencePointsDifference is an int.
        /// </summary>
        [FullSerializer.fsProperty("experiencePoints")]
        public long ExperiencePoints { get; set; }

        [FullSerializer.fsProperty("experienceLevel")]
        public int ExperienceLevel { get; set; }

        [FullSerializer.fsProperty("isExperienceLevelUpgraded")]
        public bool IsExperienceLevelUpgraded { get; set; }

        [FullSerializer.fsProperty("coins")]
        public int Coins { get; set; }

        [FullSerializer.fsProperty("gems")]
        public int Gems { get; set; }

        [FullSerializer.fsProperty("vaultCapacity")]
        public int VaultCapacity { get; set; }

        [FullSerializer.fsProperty("doorsCount")]
        public int DoorsCount { get; set; }

        [FullSerializer.fsProperty("customization")]
        public Passage.Assets.Scripts.PlayerCustomization.PlayerCustomizationItem[] Customization { get; set; }

        [FullSerializer.fsProperty("platform")]
        public string Platform { get; set; }

        /// <summary>
        /// LeaderboardsScores is a jagged int array, so the number of rows and the length of each
        /// row come from the data and are not fixed here.
        /// </summary>
        [FullSerializer.fsProperty("leaderboardsScores")]
        public int[][] LeaderboardsScores { get; set; }
    }
}
