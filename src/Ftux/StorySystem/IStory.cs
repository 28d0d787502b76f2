using System;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.Ftux.StorySystem
{
    /// <summary>
    /// An FTUX story which consists of items executed in sequence.
    /// </summary>
    public interface IStory
    {
        /// <summary>
        /// Sequence of items to be exectued successively.
        /// </summary>
        IList<IStoryItem> StoryItems { get; }

        /// <summary>
        /// Fired right before an item is executed.
        /// </summary>
        event EventHandler<StoryItemExecutionEventArgs> StoryItemExecuting;

        /// <summary>
        /// Fired right after an item is executed.
        /// </summary>
        event EventHandler<StoryItemExecutionEventArgs> StoryItemExecuted;

        /// <summary>
        /// Called to update state of the story regularly.
        /// </summary>
        void Update();
    }
}
