/*
 * Extends the enemy position controller with a Route. SetNextPositionFromRoute targets the route's
 * next step but does not advance the route, so the caller moves it on with MoveNext.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies
{
    public class RoutedEnemyPositionController : EnemyPositionController
    {        
        private Route _route;
        private MovingBoardObjectBehavior _movingBoardObjectBehavior;
        
        public RoutedEnemyPositionController(Route route, 
                                            MovingBoardObjectBehavior movingBoardObjectBehavior,
                                            IFacingDirection boardObjectFacingDirection) : base
            (movingBoardObjectBehavior, boardObjectFacingDirection)
        {
            _route = route;
            _movingBoardObjectBehavior = movingBoardObjectBehavior;
        }

        public void SetNextPositionFromRoute(float speed)
        {
            var nextPosition = _route.GetNextStep();

            if (_movingBoardObjectBehavior.IsInMovingState)
            {
                // Leaves moving state first; SetNextPosition enables it again when the new
                // direction is defined, otherwise the enemy stays stopped.
                _movingBoardObjectBehavior.DisableMovingState();
            }

            SetNextPosition(nextPosition, speed);
        }
    }
}
