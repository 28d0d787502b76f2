/*
 * Holds matchmaking state read back for a player: the last match, the attack and shield expiries,
 * whether matching is enabled, a shared token string, a rating and a count of matches played.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    //Matchmaking Meta Data

    public class MatchmakingReadData
    {
        public MatchmakingReadData()
        {
        }

        /// <summary>
        /// LastMatch and both expiry values are ints, so any time value placed in them has to fit
        /// in 32 bits.
        /// </summary>
        [FullSerializer.fsProperty("lastMatch")]
        public int LastMatch { get; set; }

        [FullSerializer.fsProperty("matchAttackExpiry")]
        public int MatchAttackExpiry { get; set; }

        [FullSerializer.fsProperty("matchEnabled")]
        public bool MatchEnabled { get; set; }

        [FullSerializer.fsProperty("sharedAPIToken")]
        public string SharedAPIToken { get; set; }

        [FullSerializer.fsProperty("shieldExpiry")]
        public int ShieldExpiry { get; set; }

        [FullSerializer.fsProperty("playerRating")]
        public int PlayerRating { get; set; }

        [FullSerializer.fsProperty("matchesPlayed")]
        public int MatchesPlayed { get; set; }
    }
}
