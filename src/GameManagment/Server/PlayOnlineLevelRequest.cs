/*
 * Asks for an online level to play, carrying the player's data, a tutorial flag and an optional
 * list of player ids to exclude.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class PlayOnlineLevelRequest
    {
        /// <summary>
        /// The constructor sets only Player and IsTutorial, so ExcludePlayerIds stays null unless
        /// it is assigned afterwards.
        /// </summary>
        public PlayOnlineLevelRequest(PlayerData player, bool isTutorial)
        {
            Player = player;
            IsTutorial = isTutorial;
        }

        [FullSerializer.fsProperty("excludePlayerIds")]
        public string[] ExcludePlayerIds { get; set; }

        [FullSerializer.fsProperty("player")]
        public PlayerData Player { get; set; }

        [FullSerializer.fsProperty("isTutorial")]
        public bool IsTutorial { get; set; }
    }
}
