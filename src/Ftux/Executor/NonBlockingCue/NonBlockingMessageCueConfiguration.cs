/*
 * Holds the message part of a cue. Disable clears only the flag, and the message and icon stay
 * until the next Enable.
 */
namespace Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue
{
    public class NonBlockingMessageCueConfiguration
    {
        public bool Enabled { get; set; }
        public string Message { get; set; }
        public NonBlockingMessageCueIconType IconType { get; set; }

        public void Enable(string message, NonBlockingMessageCueIconType iconType)
        {
            Enabled = true;
            Message = message;
            IconType = iconType;
        }

        public void Disable()
        {
            Enabled = false;
        }
    }
}
