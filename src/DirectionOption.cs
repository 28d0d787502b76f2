/*
 * Enumerates direction choices: four single directions, two axes, and All, Any and None.
 */
namespace Passage.Assets.Scripts
{
    public enum DirectionOption
    {
        Right,
        Up,
        Left,
        Down,
        Horizontal,
        Vertical,
        All,
        Any,
        None
    }
}
