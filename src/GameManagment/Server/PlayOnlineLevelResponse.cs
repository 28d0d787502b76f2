/*
 * Answers PlayOnlineLevelRequest with a playback stream id, the level to play and the opponent's
 * OnlinePlayerData; its keys match RevengeOnlineLevelResponse one for one.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class PlayOnlineLevelResponse
    {
        public PlayOnlineLevelResponse()
        {
        }

        [FullSerializer.fsProperty("playbackStreamId")]
        public string PlaybackStreamId { get; set; }

        [FullSerializer.fsProperty("level")]
        public LevelComplexInfo Level { get; set; }

        [FullSerializer.fsProperty("player")]
        public OnlinePlayerData Player { get; set; }
    }
}
