/*
 * Answers RevengeOnlineLevelRequest with the same three members as PlayOnlineLevelResponse: a
 * playback stream id, the level to play and the opponent's OnlinePlayerData.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class RevengeOnlineLevelResponse
    {
        public RevengeOnlineLevelResponse()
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
