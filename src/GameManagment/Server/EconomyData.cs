/*
 * Carries signed coin, gem, experience-point and princess changes, and is sent inside PlayerData
 * next to a PlayerSummaryData.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class EconomyData
    {
        public EconomyData()
        {
        }

        /// <summary>
        /// Each value is a plain int, so a negative value can be stored.
        /// </summary>
        [FullSerializer.fsProperty("coinsDifference")]
        public int CoinsDifference { get; set; }

        [FullSerializer.fsProperty("gemsDifference")]
        public int GemsDifference { get; set; }

        [FullSerializer.fsProperty("experiencePointsDifference")]
        public int ExperiencePointsDifference { get; set; }

        [FullSerializer.fsProperty("princessDifference")]
        public int PrincessDifference { get; set; }
    }
}
