/*
 * Geometric tests on world positions: whether two positions share a board field, whether a
 * position lies in the field next to a mover in a given direction, and whether a mover has come
 * within a distance of a target along its line of motion.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public static class MovementVerifier
    {
        public static bool OccupiesSameField(Vector2 selfPosition, Vector2 position)
        {
            Int32Vector2 selfBoardPosition = BW.WorldPositionToBoardPosition(selfPosition);
            Int32Vector2 boardPosition = BW.WorldPositionToBoardPosition(position);

            return selfBoardPosition == boardPosition;
        }

        public static bool OccupiesNearestField(Vector2 selfPosition, Vector2 position, Vector2 direction)
        {
            const float Shift = BW.BoardObjectWorldSize;
            const float HalfShift = Shift / 2;

            // With direction (1,0), the accepted x range runs from selfPosition.x + Shift/2 to
            // selfPosition.x + 3·Shift/2. The bounds are inclusive.
            Vector2 visitedPosition = selfPosition + direction * Shift;

            if (position.x < visitedPosition.x - HalfShift || position.x > visitedPosition.x + HalfShift)
            {
                return false;
            }

            if (position.y < visitedPosition.y - HalfShift || position.y > visitedPosition.y + HalfShift)
            {
                return false;
            }

            return true;
        }

        public static bool ProximityReached(Vector2 selfPosition, Vector2 targetPosition, Vector2 moveDirection, float minDistance)
        {
            Vector2 toTargetDistance = targetPosition - selfPosition;
            // Removing minDistance along the direction makes the dot test pass once the mover is
            // no farther than minDistance short of the target. For example, self (2,0), target
            // (3,0), direction (1,0) and minDistance 1 leave (0,0), whose dot product is 0.
            toTargetDistance -= moveDirection*minDistance;

            float cross = BW.Cross(toTargetDistance, moveDirection);

            bool isParallel = (-1e-05 < cross && cross < 1e-05);

            return isParallel && Vector2.Dot(moveDirection, toTargetDistance) <= 0;
        }
    }
}
