/*
 * Log message tags. LogAlways is fixed at 0, and later tags take 1, 2, and so on, in declaration
 * order.
 */
namespace Passage.Assets.Scripts.Logging
{
    public enum LogTag
    {
        LogAlways = 0,
        ApplicationLogMessage,
        Swipestick,
        PlayerMovement,
        StateMachine,
        EventsSubscription,
        JumpFromCrouch_Touch,
        CameraWork,
        ObjectsPooling,
        Narrator,
        PreloadingTrace,
        // Add new tags above this line
    }
}
