namespace Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue.AnimationCue
{
    /// <summary>
    /// Types of preset animation.
    /// </summary>
    public enum FtuxAnimationCueAnimation
    {
        /// <summary>
        /// No preset animation.
        /// </summary>
        None = 0,

        /// <summary>
        /// Swipe up animation
        /// </summary>
        SwipeUp = 1,

        /// <summary>
        /// Swipe then hold right animation
        /// </summary>
        SwipeRightAndHold = 2,

        /// <summary>
        /// Pinch animation
        /// </summary>
        Pinch = 3,

        /// <summary>
        /// Long press animation
        /// </summary>
        LongPress = 4,

        /// <summary>
        /// Double tap with animation showing singles taps.
        /// </summary>
        DoubleTapAsTapping = 5,

        /// <summary>
        /// Press up arrow key animation.
        /// </summary>
        PressUpKey = 6,

        /// <summary>
        /// Press and hold right arrow key animation.
        /// </summary>
        PressRightKeyAndHold = 7,

        /// <summary>
        /// Scroll animation
        /// </summary>
        ScrollOrPlusMinus = 8,

        /// <summary>
        /// Long press enter key
        /// </summary>
        LongPressEnterKey = 9,

        /// <summary>
        /// Press spacebar
        /// </summary>
        PressSpacebar = 10
    }
}
