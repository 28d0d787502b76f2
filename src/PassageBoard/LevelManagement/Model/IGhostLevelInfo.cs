/*
 * Ghost level data that exposes its playback stream item.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    public interface IGhostLevelInfo
    {
        PlaybackStreamItem Stream { get; }
    }
}
