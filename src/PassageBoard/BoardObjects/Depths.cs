/*
 * Depth values for board layers, ranging from Route at -0.15 up to Floor at 1.00. WallTop and
 * WallSides share -0.09.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public static class Depths
    {
        public const float Route = -0.15f;
        public const float RouteNodes = -0.14f;
        public const float WallDebris = -0.11f;
        public const float WallEdges = -0.1f;
        public const float WallTop = -0.09f;
        public const float WallSides = -0.09f;
        public const float WallShadow = 0.99f;
        public const float Floor = 1.00f;
    }
}
