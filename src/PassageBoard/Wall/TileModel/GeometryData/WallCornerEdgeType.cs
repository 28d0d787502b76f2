/*
 * Wall corner edge shape: none, convex or concave.
 */
namespace Passage.Assets.Scripts.PassageBoard.Wall.TileModel.GeometryData
{
    public enum WallCornerEdgeType
    {
        None,
        Convex,
        Concave,
    }
}
