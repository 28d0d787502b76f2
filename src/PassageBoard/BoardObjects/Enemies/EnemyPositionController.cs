/*
 * Moves an enemy one axis-aligned leg at a time. SetNextPosition picks the facing from the
 * direction to the target, computes a fixed displacement per physics step and enables moving
 * state; PositionFixedUpdate then steps toward the target on each call until it arrives and sets
 * NextPositionReached.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies
{
    public class EnemyPositionController
    {
        private MovingBoardObjectBehavior _movingBoardObjectBehavior;
        private IFacingDirection _facingDirection;

        private Vector2 _nextPosition;
        private Vector2 _positionDelta;
        private bool _nextPositionReached;
            
        public EnemyPositionController(MovingBoardObjectBehavior movingBoardObjectBehavior,
                                    IFacingDirection boardObjectFacingDirection)
        {
            _movingBoardObjectBehavior = movingBoardObjectBehavior;
            _facingDirection = boardObjectFacingDirection;
        }

        public bool NextPositionReached
        {
            get { return _nextPositionReached; }
            set { _nextPositionReached = value; }
        }

        public void SetNextPosition(Vector2 nextPosition, float speed)
        {
            // Each normalized component is snapped to -1, 0 or 1 with a 0.5 threshold; a target 3
            // right and 0.2 up normalizes to about (0.998, 0.066), which snaps to (1, 0).
            var direction = (nextPosition - _movingBoardObjectBehavior.Position).normalized;
            if (direction.x < -0.5f)
            {
                direction.x = -1; //left
            }
            else if (direction.x > 0.5f)
            {
                direction.x = 1; //right
            }
            else
            {
                direction.x = 0;
            }

            if (direction.y < -0.5f)
            {
                direction.y = -1; //down
            }
            else if (direction.y > 0.5f)
            {
                direction.y = 1; //up
            }
            else
            {
                direction.y = 0;
            }

            // When BW reports the snapped vector as undefined, the method returns before touching
            // facing, target, delta or moving state.
            if (BW.FacingDirectionIsUndefined(direction))
            {
                return;
            }

            _facingDirection.ChangeTo(direction);
            _nextPosition = nextPosition;
            var enemySpeed = speed*0.64f;
            // The delta is per fixed step, so with speed 2 and a fixedDeltaTime of 0.02 the enemy
            // moves 2 × 0.64 × 0.02 = 0.0256 units a step along its facing.
            _positionDelta = enemySpeed * _facingDirection.Value * Time.fixedDeltaTime;
            _movingBoardObjectBehavior.EnableMovingState(_facingDirection.Value);
            _nextPositionReached = false;
        }

        public void PositionFixedUpdate()
        {
            if (_movingBoardObjectBehavior.IsInMovingState)
            {
                // Comparing squared lengths avoids square roots; once the remaining distance is no
                // longer than one step, the enemy snaps onto the target instead of overshooting
                // it.
                if ((_movingBoardObjectBehavior.Position - _nextPosition).SqrMagnitude() > _positionDelta.SqrMagnitude())
                {
                    var position = _movingBoardObjectBehavior.Position + _positionDelta;
                    _movingBoardObjectBehavior.MovePosition(position);
                }
                else
                {
                    if (_movingBoardObjectBehavior.Position != _nextPosition)
                    {
                        _movingBoardObjectBehavior.MovePosition(_nextPosition);
                    }
                    else
                    {
                        // Arrival takes two calls: one that snaps onto the target, and a later one
                        // that finds the position equal to it, flags arrival and leaves moving
                        // state.
                        _nextPositionReached = true;
                        _movingBoardObjectBehavior.MovePosition(_nextPosition);
                        _movingBoardObjectBehavior.DisableMovingState();
                    }
                }
            }
        }
    }
}
