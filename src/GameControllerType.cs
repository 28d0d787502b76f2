/*
 * Enumerates the three controller input kinds: touch, keyboard and gamepad.
 */
namespace Passage.Assets.Scripts
{
    public enum GameControllerType
    {
        Touch,
        Keyboard,
        Gamepad
    }
}
