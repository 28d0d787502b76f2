/*
 * Player state machine states: start, idle, dead, movement, three teleportation phases, exit,
 * stop, door try and shooting.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public enum PlayerStateMachineState
    {
        Start,
        Idle,
        Dead,
        Walking,
        Pushing,
        PushingTry,
        EnterTeleportation,
        MoveTeleportation,
        ExitTeleportation,
        EnterExit,
        Stop,
        EnterClosedDoorTry,
        Shooting
    }
}
