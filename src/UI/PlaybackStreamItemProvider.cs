/*
 * Static slot holding one playback stream, which defense log rows write before a replay.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.UI
{
    public static class PlaybackStreamItemProvider
    {
        public static PlaybackStreamItem Value { get; set; }
    }
}
