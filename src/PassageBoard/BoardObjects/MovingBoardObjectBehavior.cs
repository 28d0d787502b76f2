/*
 * Wraps a Rigidbody2D in a moving state. EnableMovingState records a direction and must come
 * before MovePosition or SetVelocity, which otherwise throw, and DisableMovingState clears that
 * state. Outside the state, FixedUpdate keeps forcing the body's velocity back to zero, and
 * Velocity reports the speed implied by the last move command.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    [RequireComponent(typeof (Rigidbody2D))]
    public class MovingBoardObjectBehavior : MonoBehaviour
    {
        private Rigidbody2D _rigidbody2D;

        private bool _isInMovingState;
        private Vector2 _movingDirection;

        public Func<Vector2, bool> CanMoveInDirection
        {
            get;
            set;
        }
        public virtual bool IsInMovingState
        {
            get { return _isInMovingState; }
            private set { _isInMovingState = value; }
        }

        public virtual Vector2 MovingDirection
        {
            get { return _movingDirection; }
            private set { _movingDirection = value; }
        }

        private Vector2 _velocity;

        public Vector2 Velocity { get { return _velocity; } }

        public Vector2 Position { get { return _rigidbody2D.position; } }

        private void Awake()
        {
            this._rigidbody2D = GetComponent<Rigidbody2D>();

            if (this._rigidbody2D == null)
            {
                throw new ComponentRequiredException("Component of type Rigidbody2D is required.");
            }
        }

        private void FixedUpdate()
        {
            // Any velocity the body picks up while not in the moving state is cleared on every
            // physics step.
            if (!IsInMovingState && this._rigidbody2D.velocity != Vector2.zero)
            {
                this._rigidbody2D.velocity = Vector2.zero;
            }
        }

        public virtual bool EnableMovingState(IFacingDirection facingDirection)
        {
            return EnableMovingState(facingDirection.Value);
        }

        public virtual bool EnableMovingState(Vector2 direction)
        {
            // Returns false and keeps the old direction if the object is already moving, so a new
            // direction needs DisableMovingState first.
            if (IsInMovingState)
            {
                return false;
            }

            IsInMovingState = true;

            MovingDirection = direction;

            this._rigidbody2D.velocity = Vector2.zero;
            this._velocity = Vector2.zero;

            return true;
        }

        /// <summary>
        /// Returns false when the object is not moving; otherwise it clears the direction and both
        /// velocities.
        /// </summary>
        public virtual bool DisableMovingState()
        {
            if (!IsInMovingState)
            {
                return false;
            }

            IsInMovingState = false;
            MovingDirection = Vector2.zero;

            this._rigidbody2D.velocity = Vector2.zero;
            this._velocity = Vector2.zero;

            return true;
        }

        public virtual void MovePosition(Vector2 position)
        {
            if (!IsInMovingState)
            {
                throw new InvalidOperationException("Cannot move object when IsInMovingState is false.");
            }

            this._rigidbody2D.velocity = Vector2.zero;

            // The body's velocity stays zero so it moves only through MovePosition, while Velocity
            // reports displacement per physics step. For example, a 0.1 unit move with
            // fixedDeltaTime 0.02 reads as 5 units per second.
            this._velocity = (position - _rigidbody2D.position) / Time.fixedDeltaTime;
            
            this._rigidbody2D.MovePosition(position);
        }

        public virtual void SetVelocity(float velocityMagnitude)
        {
            if (!IsInMovingState)
            {
                throw new InvalidOperationException("Cannot move object when IsInMovingState is false.");
            }

            // Speed scales with the length of MovingDirection, so a direction that is not unit
            // length changes the actual speed.
            this._velocity = velocityMagnitude * MovingDirection;
            this._rigidbody2D.velocity = this._velocity;
        }
    }
}
