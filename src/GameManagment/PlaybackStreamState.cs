/*
 * States of a playback stream, numbered New, Watched, Revanged, Removed.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public enum PlaybackStreamState
    {
        New = 0,
        Watched = 1,
        Revanged = 2,
        Removed = 3
    }
}
