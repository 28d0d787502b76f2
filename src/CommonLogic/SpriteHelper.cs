using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
using Passage.Assets.Scripts.PassageBoard.Floor;
using UnityEngine;

namespace Passage.Assets.Scripts.CommonLogic
{
    /// <summary>
    /// Sprite names and sprites for the editor and UI icons.
    /// </summary>
    public static class SpriteHelper
    {
        private const string InHoleSuffix = "_in_hole";

        /// <summary>
        /// Editor sprites are named after the object (InventoryBoardObject.SpriteName); the sprite
        /// of an object lying in a hole carries the "_in_hole" suffix, as the crate's does.
        /// </summary>
        public static string GetSpriteNameForObject(string objectName, bool inHole = false)
        {
            return inHole ? objectName + InHoleSuffix : objectName;
        }

        /// <summary>
        /// Cuts one tile of the floor atlas, laid out as FloorTextureData gives it: the tile of the
        /// surface's block at the board position, wrapped into the block as the floor mesh does.
        /// </summary>
        public static Sprite GetFloorSpriteFromTexture(Texture2D texture, FieldBoardObjectSurfaceType surfaceType,
            Int32Vector2 boardPosition)
        {
            FloorTextureData floorTextureData = FloorTextureData.Get(texture.texelSize);
            Int32Vector2 surfaceDimensions = floorTextureData.ArrayDimensions[surfaceType];
            Int32Vector2 surfaceOffset = floorTextureData.ArrayOffsets[surfaceType];

            int tileX = Math1D.IndexModulo(boardPosition.X, surfaceDimensions.X) + surfaceOffset.X;
            int tileY = Math1D.IndexModulo(boardPosition.Y, surfaceDimensions.Y) + surfaceOffset.Y;

            float tileWidth = texture.width / floorTextureData.Dimensions.x;
            float tileHeight = texture.height / floorTextureData.Dimensions.y;
            var rect = new Rect(tileX * tileWidth, tileY * tileHeight, tileWidth, tileHeight);

            return Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
        }
    }
}
