namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Sends the player's summary (balances, outfit, vault, doors) for other players to see.
    /// </summary>
    public class UpdatePlayerSummaryRequest
    {
        public UpdatePlayerSummaryRequest()
        {
        }

        public UpdatePlayerSummaryRequest(PlayerData player)
        {
            Player = player;
        }

        [FullSerializer.fsProperty("player")]
        public PlayerData Player { get; set; }
    }
}
