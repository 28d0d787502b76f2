/*
 * One leaderboard row: rank, index, score, player identity, picture link, timestamps, a free-form
 * data string, an external id and a PlayerSummaryData snapshot.
 */
namespace Passage.Assets.Scripts.GameManagment.Server.Leaderboards
{
    public class LeaderboardItem
    {
        public LeaderboardItem()
        {
        }

        /// <summary>
        /// Rank and Index come from separate keys; this class derives neither from the other or
        /// from the row's position in the array.
        /// </summary>
        [FullSerializer.fsProperty("rank")]
        public int Rank { get; set; }

        [FullSerializer.fsProperty("index")]
        public int Index { get; set; }

        [FullSerializer.fsProperty("score")]
        public int Score { get; set; }

        [FullSerializer.fsProperty("playerId")]
        public string PlayerId { get; set; }

        [FullSerializer.fsProperty("name")]
        public string Name { get; set; }

        [FullSerializer.fsProperty("pictureUrl")]
        public string PictureUrl { get; set; }

        [FullSerializer.fsProperty("createdAt")]
        public long CreatedAt { get; set; }

        [FullSerializer.fsProperty("updatedAt")]
        public long UpdatedAt { get; set; }

        /// <summary>
        /// Data stays a raw string, and this class does not parse it.
        /// </summary>
        [FullSerializer.fsProperty("data")]
        public string Data { get; set; }

        [FullSerializer.fsProperty("externalId")]
        public string ExternalId { get; set; }

        [FullSerializer.fsProperty("summaryFriendData")]
        public PlayerSummaryData SummaryFriendData { get; set; }
    }
}
