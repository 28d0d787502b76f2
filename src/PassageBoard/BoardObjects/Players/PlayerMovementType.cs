/*
 * Player movement kinds: stay, walk, push, teleport and exit, plus push and closed-door tries.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public enum PlayerMovementType
    {
        Stay,
        Walk,
        Push,
        PushTry,
        Teleport,
        Exit,
        ClosedDoorTry,
    }
}
