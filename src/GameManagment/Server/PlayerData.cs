/*
 * Bundles an EconomyData and a PlayerSummaryData into the player payload sent with
 * PlayOnlineLevelRequest; the constructor stores both as given, without checks.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class PlayerData
    {
        public PlayerData(EconomyData economy, PlayerSummaryData playerSummary)
        {
            Economy = economy;
            PlayerSummary = playerSummary;
        }

        [FullSerializer.fsProperty("economy")]
        public EconomyData Economy { get; set; }

        [FullSerializer.fsProperty("playerSummary")]
        public PlayerSummaryData PlayerSummary { get; set; }
    }
}
