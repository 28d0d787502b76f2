/*
 * Teleportation phase: none, entering or exiting.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public enum TeleportationMode
    {
        None,
        Enter,
        Exit
    }
}
