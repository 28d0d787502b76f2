/*
 * Describes one entry in the friends array of InitializeGameResponse: the player id and name,
 * optional external-network details, and a PlayerSummaryData snapshot stored under the key
 * summaryFriendData.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class FriendData
    {
        public FriendData()
        {
        }

        [FullSerializer.fsProperty("playerId")]
        public string PlayerId { get; set; }

        [FullSerializer.fsProperty("name")]
        public string Name { get; set; }

        [FullSerializer.fsProperty("externalData")]
        public ExternalFriendData ExternalData { get; set; }

        [FullSerializer.fsProperty("summaryFriendData")]
        public PlayerSummaryData SummaryFriendData { get; set; }
    }
}
