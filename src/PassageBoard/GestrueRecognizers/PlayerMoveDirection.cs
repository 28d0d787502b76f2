/*
 * Player move direction from gestures, with None fixed at 0.
 */
namespace Passage.Assets.Scripts.PassageBoard.GestrueRecognizers
{
    public enum PlayerMoveDirection
    {
        None = 0,
        Left,
        Right,
        Up,
        Down,
    }
}
