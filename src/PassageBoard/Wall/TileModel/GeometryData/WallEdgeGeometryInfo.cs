/*
 * Holds the four 2D corner points of one wall edge's quad, two inner and two outer. The points can
 * be read back either by number (0 or 1) or by side direction (+1 or -1).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Wall.TileModel.GeometryData
{
    public struct WallEdgeGeometryInfo
    {
        public readonly Vector2 Inner0;
        public readonly Vector2 Outer0;
        public readonly Vector2 Outer1;
        public readonly Vector2 Inner1;

        public WallEdgeGeometryInfo(Vector2 inner0, Vector2 outer0, Vector2 outer1, Vector2 inner1)
        {
            Inner0 = inner0;
            Outer0 = outer0;
            Outer1 = outer1;
            Inner1 = inner1;
        }

        /// <summary>
        /// Appends the points in the order Inner0, Outer0, Outer1, Inner1; each Vector2 becomes a
        /// Vector3 with z set to 0.
        /// </summary>
        public void WriteToVertices(IList<Vector3> vertices)
        {
            vertices.Add(Inner0);
            vertices.Add(Outer0);
            vertices.Add(Outer1);
            vertices.Add(Inner1);
        }

        /// <summary>
        /// Only 0 and 1 are valid; any other number throws ArgumentOutOfRangeException.
        /// </summary>
        public Vector2 OuterByNumber(int number)
        {
            if (number == 0)
            {
                return Outer0;
            }
            else if (number == 1)
            {
                return Outer1;
            }
            throw new ArgumentOutOfRangeException("Number of edge outer vertex is invalid.");
        }

        public Vector2 InnerByNumber(int number)
        {
            if (number == 0)
            {
                return Inner0;
            }
            else if (number == 1)
            {
                return Inner1;
            }
            throw new ArgumentOutOfRangeException("Number of edge inner vertex is invalid.");
        }

        /// <summary>
        /// Direction +1 selects Outer0 and -1 selects Outer1; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Vector2 OuterByDirection(int direction)
        {
            if (direction == 1)
            {
                return Outer0;
            }
            else if (direction == -1)
            {
                return Outer1;
            }
            throw new ArgumentOutOfRangeException("Direction of edge outer vertex is invalid.");
        }

        /// <summary>
        /// Uses the same mapping as OuterByDirection: +1 gives Inner0 and -1 gives Inner1.
        /// </summary>
        public Vector2 InnerByDirection(int direction)
        {
            if (direction == 1)
            {
                return Inner0;
            }
            else if (direction == -1)
            {
                return Inner1;
            }
            throw new ArgumentOutOfRangeException("Direction of edge inner vertex is invalid.");
        }
    }
}
