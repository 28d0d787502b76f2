namespace Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue
{
    /// <summary>
    /// Icon type for NonBlocking cue
    /// </summary>
    public enum NonBlockingMessageCueIconType
    {
        /// <summary>
        /// Zero means no icon is shown, so a default-initialised value shows nothing.
        /// </summary>
        None = 0,

        /// <summary>
        /// Restart button icon.
        /// </summary>
        RestartButton = 1,     
    }
}
