/*
 * Static helpers for a square grid whose cells are 1.28 world units wide: they convert between
 * integer board cells and world positions, turn facing directions into angles and rotations, and
 * answer geometric questions such as in front, on the right, same row or column, on a segment and
 * distance to a segment. World-to-board conversion rounds to the nearest cell, and snapping and
 * cell areas are built on that round trip. Facing directions are expected to be exact axis-aligned
 * unit vectors, and several methods throw through
 * FacingDirection.InvalidFacingDirectionArgumentException for anything else.
 */
namespace Passage.Assets.Scripts.PassageBoard

{
    using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
    using Passage.Assets.Scripts.PassageBoard.Wall;
    using Passage.Assets.Scripts.PassageBoard.Wall.TileModel;


    using UnityEngine;

    public static class BW
    {
        /// <summary>
        /// Edge length of one board cell in world units; cell n is centred at n * 1.28.
        /// </summary>
        public const float BoardObjectWorldSize = 1.28f;

        /// <summary>
        /// The derived constants below are written out by hand (half 0.64, three quarters 0.96,
        /// square 1.6384), so they must be changed together with BoardObjectWorldSize.
        /// </summary>
        public const float BoardObjectWorldSizeDiv2 = 0.64f;

        public const float BoardObjectWorldSize3Div4 = 0.96f;

        public const float BoardObjectWorldSizeSqr = 1.6384f;

        public static readonly Vector2 Vector2OneMulBoardObjectWorldSize = Vector2.one * BoardObjectWorldSize;

        public static readonly Vector2 Vector2OneMulBoardObjectWorldSizeDiv2 = Vector2.one * BoardObjectWorldSizeDiv2;

        public static readonly Vector2 Vector2OneMulBoardObjectWorldSize3Div4 = Vector2.one * BoardObjectWorldSize3Div4;

        /// <summary>
        /// Wall layers are ordered top, then border, then side, then shadow; higher sorting orders
        /// render in front.
        /// </summary>
        public const int WallTopSortingOrder = 4000;

        public const int WallBorderSortingOrder = 3000;

        public const int WallSideSortingOrder = -3000;

        public const int WallShadowSortingOrder = -4000;

        public static Vector2 BoardPositionToWorldPosition(this Int32Vector2 boardPosition)
        {
            // 128f / 100f equals BoardObjectWorldSize without referencing it, so the two must be
            // kept equal; for example X = 3 gives 3.84.
            float worldX = boardPosition.X * 128f / 100f;
            float worldY = boardPosition.Y * 128f / 100f;
            
            return new Vector2(worldX, worldY);
        }

        public static float BoardPositionToWorldPosition(int boardPosition)
        {
            return boardPosition * BoardObjectWorldSize;
        }

        public static Quaternion FacingDirectionToWorldRotation(this IFacingDirection facingDirection)
        {
            // An undefined direction yields no rotation instead of an angle.
            if (!facingDirection.IsDefined)
            {
                return Quaternion.identity;
            }

            // Vector2.Angle is unsigned (0 to 180), so the cross product's sign makes clockwise
            // turns negative: down (0,-1) gives angle 90 and cross -1, so -90. For left the cross
            // is 0, and Mathf.Sign(0) returns 1, giving +180.
            float angleBetweenVectorRightAndCurrent = Vector2.Angle(Vector2.right, facingDirection.Value);
            float sign =
                Mathf.Sign(Cross(Vector2.right, facingDirection.Value));

            float finalAngle = angleBetweenVectorRightAndCurrent * sign;

            return Quaternion.AngleAxis(finalAngle, Vector3.forward);
        }

        public static Int32Vector2 WorldPositionToBoardPosition(this Vector3 worldPosition)
        {
            // Rounds to the nearest cell. Unity rounds exact halves to even, so x = 0.64 (0.5
            // cells) maps to cell 0, while x = 1.9 (about 1.48 cells) maps to cell 1.
            int boardX = Mathf.RoundToInt(worldPosition.x / BoardObjectWorldSize);
            int boardY = Mathf.RoundToInt(worldPosition.y / BoardObjectWorldSize);

            return new Int32Vector2(boardX, boardY);
        }

        public static int WorldPositionToBoardPosition(float worldPosition)
        {
            return Mathf.RoundToInt(worldPosition / BoardObjectWorldSize);
        }

        public static Vector2 SnapWorldPosition(Vector2 position)
        {
            // The Vector2 is passed to the Vector3 overload with z = 0. For example (2.0, -0.7)
            // becomes cell (2, -1) and snaps to (2.56, -1.28).
            var boardPosition = WorldPositionToBoardPosition(position);
            return new Vector2(boardPosition.X * BoardObjectWorldSize, boardPosition.Y * BoardObjectWorldSize);
        }

        public static RectArea FieldAreaAt(Int32Vector2 position)
        {
            return FieldAreaAt(BoardPositionToWorldPosition(position));
        }

        /// <summary>
        /// Builds a square one cell wide centred on the position, passed as x min, x max, y min, y
        /// max.
        /// </summary>
        public static RectArea FieldAreaAt(Vector2 position)
        {
            return new RectArea(
                            position.x - BoardObjectWorldSizeDiv2,
                            position.x + BoardObjectWorldSizeDiv2,
                            position.y - BoardObjectWorldSizeDiv2,
                            position.y + BoardObjectWorldSizeDiv2);
        }

        public static float FacingDirectionToDegreeAngle(Vector2 facingDirection)
        {
            // Only the four axis unit vectors are accepted, and Unity's Vector2 equality tolerates
            // tiny float error. Any other vector, including zero, throws.
            if (facingDirection == Vector2.right)
            {
                return 0f;
            }

            if (facingDirection == Vector2.down)
            {
                return -90f;
            }

            if (facingDirection == Vector2.up)
            {
                return 90f;
            }

            if (facingDirection == Vector2.left)
            {
                return 180f;
            }

            throw FacingDirection.InvalidFacingDirectionArgumentException(facingDirection);
        }

        public static bool IsInFront(Vector2 position, Vector2 facingDirection, Vector2 targetPosition)
        {
            // The dot product is positive only for targets strictly ahead; a target level with the
            // position (dot 0) counts as not in front.
            Vector2 direction = targetPosition - position;
            float dotProduct = Vector2.Dot(facingDirection, direction);

            return dotProduct > 0;
        }

        public static bool IsOnRight(Vector2 position, Vector2 facingDirection, Vector2 targetPosition)
        {
            Vector2 direction = targetPosition - position;
            // (y, -x) is the facing rotated 90 degrees clockwise; facing up (0,1) gives right
            // (1,0).
            Vector2 rightDirection = new Vector2(facingDirection.y, -facingDirection.x);

            float dotProduct = Vector2.Dot(rightDirection, direction);

            return dotProduct > 0;
        }

        public static bool DirectionsAreParallel(Vector2 lhs, Vector2 rhs)
        {
            return (DirectionIsHorizontal(lhs) && DirectionIsHorizontal(rhs)) || (DirectionIsVertical(lhs) && DirectionIsVertical(rhs));
        }

        public static bool DirectionIsHorizontal(Vector2 vector)
        {
            // These are exact float comparisons, so a diagonal such as (0.7, 0.7) is neither
            // horizontal nor vertical.
            return (vector.x == 1 || vector.x == -1) && vector.y == 0;
        }

        public static bool DirectionIsVertical(Vector2 vector)
        {
            return vector.x == 0 && (vector.y == 1 || vector.y == -1);
        }

        public static bool InFieldLine(Vector2 position, Vector2 facingDirection, Vector2 targetPosition)
        {
            return InFieldLine(position, facingDirection, targetPosition, true);
        }

        /// <summary>
        /// Both points are rounded to cells first, then they must share a row for horizontal facing
        /// or a column for vertical facing. When inFacingDirectionOnly is true, the signed cell
        /// difference times the facing sign must be positive, so the same cell or cells behind
        /// fail. For example, a patroller at (2,5) facing left and a target at (0,5) give (0-2) *
        /// -1 = 2, which is true. When it is false, the zero direction is never used because the ||
        /// short-circuits.
        /// </summary>
        public static bool InFieldLine(Vector2 position, Vector2 facingDirection, Vector2 targetPosition, bool inFacingDirectionOnly)
        {
            Int32Vector2 patrollerFieldPosition = WorldPositionToBoardPosition(position);
            Int32Vector2 playerFieldPosition = WorldPositionToBoardPosition(targetPosition);

            Int32Vector2 normalizedFacingDirection = inFacingDirectionOnly
                                                         ? Int32Vector2.FromVector2(facingDirection)
                                                         : Int32Vector2.Zero;

            if (DirectionIsHorizontal(facingDirection))
            {
                return patrollerFieldPosition.Y == playerFieldPosition.Y
                       && (!inFacingDirectionOnly || ((playerFieldPosition.X - patrollerFieldPosition.X) * normalizedFacingDirection.X > 0));
            }
            if (DirectionIsVertical(facingDirection))
            {
                return patrollerFieldPosition.X == playerFieldPosition.X
                       && (!inFacingDirectionOnly || ((playerFieldPosition.Y - patrollerFieldPosition.Y) * normalizedFacingDirection.Y > 0));
            }

            throw FacingDirection.InvalidFacingDirectionArgumentException(facingDirection);
        }

        public static void ValidateFacingDirection(Vector2 facingDirection)
        {
            if (!FacingDirectionIsValid(facingDirection))
            {
                throw FacingDirection.InvalidFacingDirectionArgumentException(facingDirection);
            }
        }

        public static bool FacingDirectionIsValid(Vector2 facingDirection)
        {
            return DirectionIsHorizontal(facingDirection) || DirectionIsVertical(facingDirection);
        }

        /// <summary>
        /// A zero vector is undefined, which is distinct from the invalid non-axis vectors that
        /// ValidateFacingDirection rejects.
        /// </summary>
        public static bool FacingDirectionIsUndefined(Vector2 facingDirection)
        {
            return facingDirection.x == 0f && facingDirection.y == 0f;
        }

        public static bool IsBetween(Vector2 v0, Vector2 v1, Vector2 w)
        {
            float t;
            return IsBetween(v0, v1, w, out t);
        }

        /// <summary>
        /// Tests that w is collinear with v0 and v1 using an absolute cross-product tolerance of
        /// 0.001, then measures its position along the dominant axis. Both branches yield (w - v0)
        /// / (v1 - v0) along that axis, so percent is always measured from v0. For example, v0 =
        /// (0,0), v1 = (4,0) and w = (1,0) give percent 0.25 and return true.
        /// </summary>
        public static bool IsBetween(Vector2 v0, Vector2 v1, Vector2 w, out float percent)
        {
            const double EpsilonLocal = 0.001;

            Vector2 vw = w - v0;
            Vector2 vv = v1 - v0;

            float cross = Cross(vw, vv);

            var onLine = cross >= -EpsilonLocal && cross <= EpsilonLocal;

            if (!onLine)
            {
                percent = 0;
                return false;
            }

            var normalizedVv = new Vector2(Mathf.Abs(vv.x), Mathf.Abs(vv.y));
            if (normalizedVv.x >= normalizedVv.y)
            {
                if (v1.x > v0.x)
                {
                    percent = (w.x - v0.x) / (v1.x - v0.x);
                }
                else
                {
                    percent = 1 - ((w.x - v1.x) / (v0.x - v1.x));
                }
            }
            else
            {
                if (v1.y > v0.y)
                {
                    percent = (w.y - v0.y) / (v1.y - v0.y);
                }
                else
                {
                    percent = 1 - ((w.y - v1.y) / (v0.y - v1.y));
                }
            }

            return percent >= 0f && percent <= 1f;
        }

        /// <summary>
        /// This is the z component of the 3D cross product. It is positive when rhs lies
        /// counterclockwise of lhs.
        /// </summary>
        public static float Cross(Vector2 lhs, Vector2 rhs)
        {
            return (lhs.x * rhs.y) - (rhs.x * lhs.y);
        }

        /// <summary>
        /// True whenever the vector has any horizontal component beyond Mathf.Epsilon, for example
        /// (0.5, 0.5).
        /// </summary>
        public static bool IsNotVertical(Vector2 v)
        {
            float dot = Vector2.Dot(v, Vector2.right);
            return dot < -Mathf.Epsilon || dot > Mathf.Epsilon;
        }

        /// <summary>
        /// Unlike FacingDirectionToDegreeAngle, a non-axis vector yields Int32Vector2.Zero here
        /// instead of throwing.
        /// </summary>
        public static Int32Vector2 VectorDirectionConversion(Vector2 vector)
        {
            /* converting Vector2 direction to Int32Vector2 direction */
            if (vector == Vector2.right)
            {
                return Int32Vector2.Right;
            }

            if (vector == Vector2.up)
            {
                return Int32Vector2.Up;
            }

            if (vector == Vector2.left)
            {
                return Int32Vector2.Left;
            }

            if (vector == Vector2.down)
            {
                return Int32Vector2.Down;
            }

            return Int32Vector2.Zero;
        }

        /// <summary>
        /// Gives the distance from p to the segment v–w by projecting p onto the line and clamping
        /// the parameter t to [0,1], so points beyond either end measure to that endpoint. For
        /// example, v = (0,0), w = (2,0) and p = (3,1) give t = 6/4, clamped to 1, so the distance
        /// is sqrt(2).
        /// </summary>
        public static float DistanceSegmentPoint(Vector2 w, Vector2 v, Vector2 p)
        {
            float l2 = (w - v).sqrMagnitude;  // length squared of segment |w-v|^2
            if (l2 < Mathf.Epsilon && l2 > -Mathf.Epsilon)
            {
                return (v - p).magnitude;   // v == w case
            }

            float t = Mathf.Max(0, Mathf.Min(1, Vector2.Dot(p - v, w - v) / l2));
            Vector2 projection = v + (t * (w - v));
            return (projection - p).magnitude;
        }
    }
}
