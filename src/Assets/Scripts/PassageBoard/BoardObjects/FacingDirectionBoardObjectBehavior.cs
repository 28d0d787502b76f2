/*
 * Drives an Animator's four direction triggers from the facing direction of the board object on
 * the same GameObject. Start looks up both components and throws ComponentRequiredException if
 * either is missing. Every second FixedUpdate compares the board object's facing direction with
 * the last direction applied, and fires the matching trigger only when they differ. The new
 * direction is stored even when it matches none of the four axes, so such a direction fires
 * nothing and is not retried until it changes again.
 */
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.PassageBoard;
using UnityEngine;

namespace Assets.Scripts.PassageBoard.BoardObjects
{
    [RequireComponent(typeof(IBoardObject))]
    [RequireComponent(typeof(Animator))]
    public class FacingDirectionBoardObjectBehavior : MonoBehaviour
    {
        private const string GoUpTriggerName = "GoUp";
        private const string GoDownTriggerName = "GoDown";
        private const string GoLeftTriggerName = "GoLeft";
        private const string GoRightTriggerName = "GoRight";

        private Animator _animator;
        private IBoardObject _boardObject;

        /// <summary>
        /// Last direction sent to the animator. It starts as Vector2.zero, so the first check after
        /// Start fires a trigger if the board object already faces one of the four axes.
        /// </summary>
        private Vector2 _currentFacingDirection;
        /// <summary>
        /// Alternates between 1 and 0, so the direction check runs on every second fixed step. For
        /// example, the first FixedUpdate gives 1 and skips, and the second gives 0 and checks. The
        /// modulo keeps the value from growing.
        /// </summary>
        private int _fixedFrameIntervalCounter;

        public void Start()
        {
            _animator = GetComponent<Animator>();
            if (ObjectSafety.IsNull(_animator))
            {
                throw new ComponentRequiredException(
                    $"Component of type {nameof(Animator)} is required.");
            }

            _boardObject = GetComponent<IBoardObject>();
            if (_boardObject == null)
            {
                throw new ComponentRequiredException(
                    $"Component of type {nameof(IBoardObject)} is required.");
            }

        }
        public void FixedUpdate()
        {
            _fixedFrameIntervalCounter++;
            _fixedFrameIntervalCounter = _fixedFrameIntervalCounter%2;

            if (_fixedFrameIntervalCounter == 0)
            {
                ChangeFacingDirectionWhenDiffrentThanCurrent();
            }
        }

        private void ChangeFacingDirectionWhenDiffrentThanCurrent()
        {
            if (_currentFacingDirection == _boardObject.FacingDirection.Value)
                return;

            ChangeFacingDirectionToCurrent();
        }

        /// <summary>
        /// Unlike the fixed-step check, this always re-reads the direction and fires its trigger
        /// even when it has not changed. Callers can use it to force the animator back into step.
        /// </summary>
        public void ChangeFacingDirectionToCurrent()
        {
            _currentFacingDirection = _boardObject.FacingDirection.Value;
            var triggerName = GetTriggerName(_currentFacingDirection);
            if (triggerName != null)
            {
                _animator.SetTrigger(triggerName);
            }
        }

        /// <summary>
        /// Uses exact equality with the unit axis vectors, so a diagonal or scaled vector such as
        /// (0, 2) gets null and no trigger.
        /// </summary>
        private string GetTriggerName(Vector2 direction)
        {
            if (direction == Vector2.up)
                return GoUpTriggerName;
            if (direction == Vector2.down)
                return GoDownTriggerName;
            if (direction == Vector2.left)
                return GoLeftTriggerName;
            if (direction == Vector2.right)
                return GoRightTriggerName;

            return null;
        }
    }
}
