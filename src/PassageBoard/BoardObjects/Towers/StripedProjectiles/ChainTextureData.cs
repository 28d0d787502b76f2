/*
 * Texture layout for a chain projectile: UV slices for the whole, arrow and chain parts, plus
 * arrow and chain lengths and WidthDiv2 values.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles
{
    public struct ChainTextureData
    {
        public RectArea UvSlice;
        public RectArea ArrowUvSlice;
        public RectArea ChainUvSlice;
        public float ArrowLength;
        public float ArrowWidthDiv2;
        public float ChainLength;
        public float ChainWidthDiv2;
    }
}
