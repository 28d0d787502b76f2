/*
 * Holds the level 2 tutorial flags for reaching a push cue's start and stop positions, plus the
 * live controller type.
 */
using Passage.Assets.Scripts.PassageBoard;

namespace Passage.Assets.Scripts.Ftux.Executor.Level2
{
    public class Level2FtuxStoryContext
    {
        public GameControllerType GameControllerType { get { return GameControllerTypeProvider.GameControllerType; } }

        public bool PlayerSteppedOnPushCueStartPosition { get; set; }

        public bool PlayerSteppedOnPushCueStopPosition { get; set; }
    }
}
