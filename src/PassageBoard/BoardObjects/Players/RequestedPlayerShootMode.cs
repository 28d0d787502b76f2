/*
 * Requested shoot mode: a single instant shot, or continuous shooting switched on or off.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public enum RequestedPlayerShootMode
    {
        None,
        InstantShoot,
        ContinuousShootOn,
        ContinuousShootOff
    }
}
