namespace Passage.Assets.Scripts.GameManagment.Server
{
    //Matchmaking Meta Data

    public class MatchmakingReadData
    {
        public MatchmakingReadData()
        {
        }

        /// <summary>
        /// The expiry fields are kept as ints exactly as they arrive.
        /// </summary>
        [FullSerializer.fsProperty("lastMatch")]
        public int LastMatch { get; set; }

        [FullSerializer.fsProperty("matchAttackExpiry")]
        public int MatchAttackExpiry { get; set; }

        [FullSerializer.fsProperty("matchEnabled")]
        public bool MatchEnabled { get; set; }

        [FullSerializer.fsProperty("sharedAPIToken")]
        public string SharedAPIToken { get; set; }

        /// <summary>
        /// These three are typed bool; a numeric value in the payload will not map onto them.
        /// </summary>
        [FullSerializer.fsProperty("shieldExpiry")]
        public bool ShieldExpiry { get; set; }

        [FullSerializer.fsProperty("playerRating")]
        public bool PlayerRating { get; set; }

        [FullSerializer.fsProperty("matchesPlayed")]
        public bool MatchesPlayed { get; set; }
    }
}
