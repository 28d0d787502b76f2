/*
 * Tests whether vTo lies ahead of vFrom along direction, on a shared row or column.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Mathematics
{
    public static class Int32Vector2DirectionMath
    {
        public static bool InDirectionalLine(Int32Vector2 vFrom, Int32Vector2 vTo, Int32Vector2 direction)
        {
            if (vFrom.X == vTo.X)
            {
                // From (2,1) to (2,5) with direction Y 1, 4 * 1 > 0 gives true; equal points or
                // diagonals give false.
                return (vTo.Y - vFrom.Y) * direction.Y > 0;
            }
            if (vFrom.Y == vTo.Y)
            {
                return (vTo.X - vFrom.X) * direction.X > 0;
            }
            return false;
        }
    }
}
