/*
 * Base class for the level story items, exposing the narrator and the non-blocking cue through
 * their static Current instances.
 */
using Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue;
using Passage.Assets.Scripts.Ftux.StorySystem;
using Passage.Assets.Scripts.UI.Narration;

namespace Passage.Assets.Scripts.Ftux.Executor
{
    public abstract class LevelsStoryItem<TContext> : StoryItemWithContext<TContext>
    {
        protected NarratorBehavior Narrator
        {
            // Read on every access, so an item uses whichever instance is current when it
            // executes.
            get { return NarratorBehavior.Current; }
        }

        protected ExecutorFtuxNonBlockingCueBehavior NonBlockingCue
        {
            get { return ExecutorFtuxNonBlockingCueBehavior.Current; }
        }
    }
}
