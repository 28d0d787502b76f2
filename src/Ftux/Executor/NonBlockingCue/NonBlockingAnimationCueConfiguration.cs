/*
 * Holds the animation part of a cue. Disable clears only the flag, so the last Animation value
 * stays until the next Enable.
 */
using Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue.AnimationCue;

namespace Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue
{
    public class NonBlockingAnimationCueConfiguration
    {
        public bool Enabled { get; set; }
        public FtuxAnimationCueAnimation Animation { get; set; }

        public void Enable(FtuxAnimationCueAnimation animation)
        {
            Enabled = true;
            Animation = animation;
        }

        public void Disable()
        {
            Enabled = false;
        }
    }
}
