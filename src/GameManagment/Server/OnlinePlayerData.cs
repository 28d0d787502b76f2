/*
 * Describes the opponent returned with an online or revenge level: display name, id, picture link,
 * rating and a PlayerSummaryData snapshot. It is the Player member of both PlayOnlineLevelResponse
 * and RevengeOnlineLevelResponse.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class OnlinePlayerData
    {
        public OnlinePlayerData()
        {
        }

        [FullSerializer.fsProperty("playerName")]
        public string PlayerName { get; set; }

        [FullSerializer.fsProperty("playerId")]
        public string PlayerId { get; set; }

        [FullSerializer.fsProperty("pictureUrl")]
        public string PictureUrl { get; set; }

        [FullSerializer.fsProperty("playerRating")]
        public int PlayerRating { get; set; }

        [FullSerializer.fsProperty("summaryFriendData")]
        public PlayerSummaryData SummaryFriendData { get; set; }
    }
}
