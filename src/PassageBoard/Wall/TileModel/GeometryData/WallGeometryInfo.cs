/*
 * Geometry record of one wall cell: its board and world position, straight flags and corner types
 * per side, and optional edge geometry.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Wall.TileModel.GeometryData
{
    public class WallGeometryInfo
    {
        public Int32Vector2 BoardPosition { get; private set; }
        public Vector2 Position { get; private set; }
        public bool[] StraightEdges { get; private set; }
        public WallCornerEdgeType[] CornerEdges { get; private set; }
        public WallEdgeGeometryInfo?[] Edges { get; private set; }

        public WallGeometryInfo(Int32Vector2 boardPosition, Vector2 position)
        {
            this.BoardPosition = boardPosition;
            this.Position = position;
            // The straight and corner slots number half the entries of Directions, while Edges has
            // one entry per direction; a null entry means no edge geometry there.
            this.StraightEdges = new bool[Int32Vector2.Directions.Length / 2];
            this.CornerEdges = new WallCornerEdgeType[Int32Vector2.Directions.Length / 2];
            this.Edges = new WallEdgeGeometryInfo?[Int32Vector2.Directions.Length];
        }
    }
}
