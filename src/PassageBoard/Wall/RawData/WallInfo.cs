/*
 * Describes one wall cell: its board position, the world position computed from it at
 * construction, and one contact flag per entry of Int32Vector2.Directions.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Wall.RawData
{
    public class WallInfo
    {
        public Int32Vector2 BoardPosition
        {
            get { return _boardPosition; }
        }

        public Vector2 Position
        {
            get { return _position; }
        }

        /// <summary>
        /// Returns the array itself, so callers such as WallInfoGenerator change contacts in place
        /// without going through SetContactAt.
        /// </summary>
        public bool[] Contacts
        {
            get { return _contacts; }
        }

        public WallInfo(Int32Vector2 boardPosition)
        {
            _boardPosition = boardPosition;
            _position = BW.BoardPositionToWorldPosition(boardPosition);
            _contacts = new bool[Int32Vector2.Directions.Length];
        }

        public void SetContactAt(Int32Vector2 direction, bool contact)
        {
            int directionIndex = Int32Vector2.FindDirectionIndex(direction);
            // A negative index from FindDirectionIndex throws InvalidOperationException here
            // instead of reaching the array.
            if (directionIndex < 0 || directionIndex > Int32Vector2.Directions.Length)
            {
                throw new InvalidOperationException("Direction index out of range.");
            }
            Contacts[directionIndex] = contact;
        }

        public bool HasContactAt(Int32Vector2 direction)
        {
            int directionIndex = Int32Vector2.FindDirectionIndex(direction);
            if (directionIndex < 0 || directionIndex > Int32Vector2.Directions.Length)
            {
                throw new InvalidOperationException("Direction index out of range.");
            }
            return Contacts[directionIndex];
        }

        private readonly Int32Vector2 _boardPosition;
        private readonly Vector2 _position;
        /// <summary>
        /// Being readonly fixes only the array reference; the flags inside stay writable.
        /// </summary>
        private readonly bool[] _contacts;
    }
}
