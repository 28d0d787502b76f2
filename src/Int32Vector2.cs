/*
 * Integer 2D vector for board cells and steps between them, with value equality through ==, Equals
 * and GetHashCode. The eight direction vectors are listed in the same order as DirectionRotations,
 * so one index selects both a step and its rotation. DirectionAt wraps an index into that list and
 * FindDirectionIndex maps a vector back to its index. IterateBetween walks a straight line of
 * cells by clamping the difference between two cells to a unit step with TrimXY.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts
{
    /// <summary>
    /// A board cell or a whole-number step between cells. Directions run counterclockwise from
    /// Right, so even indices are the four base directions and odd ones the diagonals.
    /// </summary>
    [Serializable]
    public struct Int32Vector2 : IEquatable<Int32Vector2>
    {
        public int X;
        public int Y;

        public Int32Vector2(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static readonly Int32Vector2 Zero = new Int32Vector2(0, 0);
        /// <summary>
        /// Same value as RightUp, so FindDirectionIndex(One) gives 1.
        /// </summary>
        public static readonly Int32Vector2 One = new Int32Vector2(1, 1);
        public static readonly Int32Vector2 Right = new Int32Vector2(1, 0);
        public static readonly Int32Vector2 RightUp = new Int32Vector2(1, 1);
        public static readonly Int32Vector2 Up = new Int32Vector2(0, 1);
        public static readonly Int32Vector2 LeftUp = new Int32Vector2(-1, 1);
        public static readonly Int32Vector2 Left = new Int32Vector2(-1, 0);
        public static readonly Int32Vector2 LeftDown = new Int32Vector2(-1, -1);
        public static readonly Int32Vector2 Down = new Int32Vector2(0, -1);
        public static readonly Int32Vector2 RightDown = new Int32Vector2(1, -1);

        /// <summary>
        /// Index i points i × 45 degrees counterclockwise from Right, matching DirectionRotations
        /// entry by entry.
        /// </summary>
        public static readonly Int32Vector2[] Directions = { Right, RightUp, Up, LeftUp, Left, LeftDown, Down, RightDown };

        /// <summary>
        /// The entries of Directions at the even indices 0, 2, 4 and 6, in the same order.
        /// </summary>
        public static readonly Int32Vector2[] BaseDirections = { Right, Up, Left, Down };

        /// <summary>
        /// The rotation of each direction about the z axis, Right being no rotation.
        /// </summary>
        public static readonly Quaternion[] DirectionRotations =
        {
            Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 45), Quaternion.Euler(0, 0, 90), Quaternion.Euler(0, 0, 135),
            Quaternion.Euler(0, 0, 180), Quaternion.Euler(0, 0, 225), Quaternion.Euler(0, 0, 270), Quaternion.Euler(0, 0, 315)
        };

        /// <summary>
        /// Any index, negative or past the end, wraps around the eight directions.
        /// </summary>
        public static Int32Vector2 DirectionAt(int directionIndex)
        {
            // The double modulo makes negative indices wrap: -1 % 8 is -1, plus 8 gives 7, which
            // is RightDown; 9 gives 1, which is RightUp.
            return Directions[((directionIndex % Directions.Length) + Directions.Length) % Directions.Length];
        }

        public static int FindDirectionIndex(Int32Vector2 direction)
        {
            // Returns -1 for any vector that is not one of the eight directions, such as Zero or
            // (2, 0).
            return Array.IndexOf(Directions, direction);
        }

        public static bool DirectionIsHorizontal(int directionIndex)
        {
            // True only for Right and Left, the indices that wrap to 0 and 4.
            return DirectionAt(directionIndex).Y == 0;
        }

        /// <summary>
        /// The cells from v0 to v1 inclusive along their row, column or diagonal, one step at a time.
        /// </summary>
        public static IEnumerable<Int32Vector2> IterateBetween(Int32Vector2 v0, Int32Vector2 v1)
        {
            // Clamping the difference gives the unit step: from (0,0) to (3,-3) the difference
            // becomes (1,-1), and four cells are yielded. v1 must lie on the same row, column or
            // diagonal as v0 for the walk to reach it; when v0 equals v1, only v0 is yielded.
            Int32Vector2 step = (v1 - v0).TrimXY(1);
            Int32Vector2 position = v0;
            yield return position;
            while (position != v1)
            {
                position += step;
                yield return position;
            }
        }

        /// <summary>
        /// Each coordinate clamped to [-limit, limit].
        /// </summary>
        public Int32Vector2 TrimXY(int limit)
        {
            // Example: (5, -2) with a limit of 1 gives (1, -1).
            return new Int32Vector2(Math.Max(-limit, Math.Min(limit, X)), Math.Max(-limit, Math.Min(limit, Y)));
        }

        public static Vector2 ToVector2(Int32Vector2 v)
        {
            return new Vector2(v.X, v.Y);
        }

        public static Int32Vector2 FromVector2(Vector2 v)
        {
            // Each coordinate is rounded to the nearest integer, so (1.4, -0.6) gives (1, -1).
            return new Int32Vector2(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
        }

        public static Int32Vector2 operator +(Int32Vector2 a, Int32Vector2 b)
        {
            return new Int32Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Int32Vector2 operator -(Int32Vector2 a, Int32Vector2 b)
        {
            return new Int32Vector2(a.X - b.X, a.Y - b.Y);
        }

        public static Int32Vector2 operator -(Int32Vector2 a)
        {
            return new Int32Vector2(-a.X, -a.Y);
        }

        public static Int32Vector2 operator *(Int32Vector2 a, int k)
        {
            return new Int32Vector2(a.X * k, a.Y * k);
        }

        public static bool operator ==(Int32Vector2 a, Int32Vector2 b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Int32Vector2 a, Int32Vector2 b)
        {
            return !(a == b);
        }

        public bool Equals(Int32Vector2 other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            // Null or a boxed value of another type compares unequal.
            return obj is Int32Vector2 && this == (Int32Vector2) obj;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so the hash is (X * 397) ^ Y: (1, 0) hashes to
            // 397 and (0, 1) to 1; equal vectors always get the same hash.
            return X * 397 ^ Y;
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }
}
