/*
 * Pairs a board cell with its world-space point, computing the world point once at construction so
 * the two stay consistent.
 */
using Passage.Assets.Scripts.PassageBoard;

namespace Passage.Assets.Scripts.Ftux.Executor
{
    public struct FtuxPosition
    {
        public readonly Int32Vector2 BoardPosition;

        public readonly UnityEngine.Vector2 WorldPosition;

        public FtuxPosition(int x, int y)
        {
            this.BoardPosition = new Int32Vector2(x: x, y: y);
            // The world position is derived from the board position passed in, never set on its
            // own.
            this.WorldPosition = BW.BoardPositionToWorldPosition(boardPosition: this.BoardPosition);
        }
    }
}
