/*
 * Plays a gesture hint. Set does nothing unless this object is active, then shows the matching
 * hand object and fires the Animator trigger for the requested animation.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue.AnimationCue
{
    public class FtuxAnimationCueBehavior : MonoBehaviour
    {
        public Animator Animator;
        public GameObject SwipeHand;
        public GameObject PinchHands;

        public void Set(FtuxAnimationCueAnimation animation)
        {
            // ExecutorFtuxNonBlockingCueBehavior activates this object just before calling Set, so
            // the check passes on that path.
            if (!gameObject.activeSelf)
            {
                return;
            }

            SetActivityOfChildren(animation);

            // An animation value not listed here fires no trigger, although the hand objects are
            // still toggled.
            switch (animation)
            {
                case FtuxAnimationCueAnimation.SwipeUp:
                    Animator.SetTrigger("SwipeUp");
                    break;

                case FtuxAnimationCueAnimation.SwipeRightAndHold:
                    Animator.SetTrigger("SwipeAndHoldRight");
                    break;

                case FtuxAnimationCueAnimation.Pinch:
                    Animator.SetTrigger("Pinch");
                    break;

                case FtuxAnimationCueAnimation.DoubleTapAsTapping:
                    Animator.SetTrigger("DoubleTap");
                    break;

                case FtuxAnimationCueAnimation.LongPress:
                    Animator.SetTrigger("LongPress");
                    break;
            }
        }

        private void SetActivityOfChildren(FtuxAnimationCueAnimation animation)
        {
            // The swipe hand serves SwipeUp, SwipeRightAndHold and LongPress, and the pinch hands
            // serve only Pinch. DoubleTapAsTapping shows neither hand.
            SwipeHand.SetActive(
                animation == FtuxAnimationCueAnimation.SwipeUp ||
                animation == FtuxAnimationCueAnimation.SwipeRightAndHold ||
                animation == FtuxAnimationCueAnimation.LongPress
            );

            PinchHands.SetActive(animation == FtuxAnimationCueAnimation.Pinch);
        }
    }
}
