/*
 * Requested move option: slow, fast, or a jump from crouch. None means no option.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public enum RequestedPlayerMoveOption
    {
        None,
        Slow,
        Fast,
        JumpFromCrouch
    }
}
