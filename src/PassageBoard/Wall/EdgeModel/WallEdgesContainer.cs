using Passage.Assets.Scripts.Mathematics;

namespace Passage.Assets.Scripts.PassageBoard.Wall.EdgeModel
{
    /// <summary>
    /// Keeps up to four edges per board position, indexed by facing direction. A position with no
    /// walls holds a null array.
    /// </summary>
    public class WallEdgesContainer
    {
        public WallEdgesContainer()
        {
            // Matrix is created with size argument 80. Positions outside its range depend on
            // Matrix.
            _edges = new Matrix<WallEdge[]>(80);
        }

        /// <summary>
        /// Ensure an array of wall edges. At <paramref name="boardPosition"/>, this container has a wall edge array not null.
        /// </summary>
        public WallEdge[] EnsureEdgesAt(Int32Vector2 boardPosition)
        {
            WallEdge[] edges = _edges[boardPosition];
            if (edges == null)
            {
                edges = new WallEdge[4];
                _edges[boardPosition] = edges;
            }
            return edges;
        }

        /// <summary>
        /// Array of <see cref="WallEdge"/> at <paramref name="boardPosition"/>. Positioned edges are not null.
        /// </summary>
        public WallEdge[] EdgesAt(Int32Vector2 boardPosition)
        {
            return _edges[boardPosition];
        }

        /// <summary>
        /// The array at boardPosition must already exist, since it is indexed without a null check.
        /// </summary>
        public void Save(WallEdge wallEdge, Int32Vector2 boardPosition)
        {
            _edges[boardPosition][wallEdge.FacingDirectionIndex] = wallEdge;
        }

        /// <summary>
        /// Writes the same edge into every cell from boardPosition0 to boardPosition1, so all cells
        /// of an edge share one instance.
        /// </summary>
        public void Save(WallEdge wallEdge, Int32Vector2 boardPosition0, Int32Vector2 boardPosition1)
        {
            foreach (Int32Vector2 positionInRange in Int32Vector2.IterateBetween(boardPosition0, boardPosition1))
            {
                _edges[positionInRange][wallEdge.FacingDirectionIndex] = wallEdge;
            }
        }

        public void Clear(Int32Vector2 boardPosition, int edgeFacingDirectionIndex)
        {
            _edges[boardPosition][edgeFacingDirectionIndex] = null;
        }

        private Matrix<WallEdge[]> _edges;
    }
}
