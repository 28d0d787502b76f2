/*
 * Records which board cells hold static solids, marking walls and their contact flags, and tracks
 * a bounding area of placed cells. Placing a solid adds it to both the matrix and the
 * bounding-area builder. Removals touch only the matrix, so the bounding area never shrinks, even
 * after RemoveStaticSolids clears everything. The static Current property shares a single
 * instance.
 */
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// A container for all important elements that are specific for the level being played.
    /// </summary>
    public class PassageBoardInfo
    {
        #region Constants

        public const int MatrixHalfSizeMax = 80;

        #endregion

        #region Constructor

        public PassageBoardInfo()
        {
            // The matrix is sized from MatrixHalfSizeMax, and a full clear replaces it with a new
            // matrix of the same size.
            _staticSolidBoardObjectPositions = new Matrix<StaticSolidInfo>(MatrixHalfSizeMax);
            _staticSolidBoardObjectBoundingAreaBuilder = new BoundingAreaBuilder();
        }

        #endregion

        #region Data Members

        private Matrix<StaticSolidInfo> _staticSolidBoardObjectPositions;
        private BoundingAreaBuilder _staticSolidBoardObjectBoundingAreaBuilder;

        #endregion

        #region Property Members

        public static PassageBoardInfo Current { get; set; }
        public IEnumerable<MatrixElement<StaticSolidInfo>> StaticSolidBoardObjects
        {
            get { return _staticSolidBoardObjectPositions.Elements; }
        }

        #endregion

        #region Public APIs

        public void PlaceNonWallStaticSolid(Int32Vector2 position)
        {
            PlaceStaticSolid(position, false, null);
        }

        public void PlaceWallStaticSolid(Int32Vector2 position, bool[] wallContacts)
        {
            PlaceStaticSolid(position, true, wallContacts);
        }

        private void PlaceStaticSolid(Int32Vector2 position, bool isWall, bool[] wallContacts)
        {
            _staticSolidBoardObjectPositions[position] = new StaticSolidInfo(position, isWall, wallContacts);
            // Every placement is added to the builder, including repeats of the same cell.
            _staticSolidBoardObjectBoundingAreaBuilder.Add(position);
        }

        public void RemoveStaticSolids()
        {
            _staticSolidBoardObjectPositions = new Matrix<StaticSolidInfo>(MatrixHalfSizeMax);
        }

        public void RemoveStaticSolids(IEnumerable<Int32Vector2> positions)
        {
            foreach (var position in positions)
            {
                _staticSolidBoardObjectPositions.RemoveAt(position);
            }
        }

        public void RemoveStaticSolid(Int32Vector2 position)
        {
            _staticSolidBoardObjectPositions.RemoveAt(position);
        }

        public bool HasStaticSolidAt(UnityEngine.Vector2 position)
        {
            return HasStaticSolidAt(BW.WorldPositionToBoardPosition(position));
        }

        public bool HasStaticSolidAt(Int32Vector2 position)
        {
            // An empty cell reads as null; both this method and HasWallAt test presence that way.
            return _staticSolidBoardObjectPositions[position] != null;
        }

        public bool HasWallAt(Int32Vector2 position)
        {
            var staticSolid = _staticSolidBoardObjectPositions[position];

            // False both for empty cells and for non-wall solids, whose WallContacts is null.
            return staticSolid != null && staticSolid.IsWall;
        }

        public Int32RectArea GetStaticSolidBoundingArea()
        {
            return _staticSolidBoardObjectBoundingAreaBuilder.GetArea();
        }

        #endregion
    }

    public class StaticSolidInfo
    {
        public StaticSolidInfo(Int32Vector2 boardPosition, bool isWall, bool[] wallContacts)
        {
            BoardPosition = boardPosition;
            // The world position is derived once, here, and both positions are read-only outside
            // the class, so they stay consistent.
            Position = BW.BoardPositionToWorldPosition(boardPosition);

            IsWall = isWall;
            WallContacts = wallContacts;
        }

        public Int32Vector2 BoardPosition { get; private set; }

        public UnityEngine.Vector2 Position { get; private set; }

        public bool IsWall { get; private set; }

        public bool[] WallContacts { get; private set; }
    }
}
