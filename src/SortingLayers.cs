/*
 * Names Unity sorting layers as string constants. Each name must match a layer defined in the
 * project's Tags and Layers settings, which is where the draw order between layers is actually
 * set.
 */
namespace Passage.Assets.Scripts
{
    public static class SortingLayers
    {
        #region Constants

        public const string Default = "Default";

        public const string Board = "Board";
        public const string BoardDecoration = "BoardDecoration";
        public const string WallShadow = "WallShadow";
        public const string BoardObjects = "BoardObjects";
        public const string AboveBoardObjects = "AboveBoardObjects";
        public const string Wall = "Wall";
        public const string AboveWall = "AboveWall";

        public const string UI = "UI";

        #endregion Constants
    }
}
