/*
 * Describes the floor texture atlas as a 16 by 16 grid of cells and where each surface type's
 * block sits in it. Every listed surface uses an 8 by 4 block, and the eight offsets (X at 0 or 8,
 * Y at 0, 4, 8 or 12) fill the grid without overlap. The generators divide cell indices by
 * Dimensions to get UVs, so cell 8 becomes 0.5, and they inset quad corners by TexelSize. Get
 * builds a new instance on each call; a surface type missing from the dictionaries makes the
 * generators' lookups throw.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Floor
{
    public class FloorTextureData
    {
        public Vector2 TexelSize { get; set; }
        public Vector2 Dimensions { get; set; }
        public IDictionary<FieldBoardObjectSurfaceType, Int32Vector2> ArrayDimensions { get; set; }
        public IDictionary<FieldBoardObjectSurfaceType, Int32Vector2> ArrayOffsets { get; set; }

        public static FloorTextureData Get(Vector2 texelSize)
        {
            return new FloorTextureData
            {
                TexelSize = texelSize,
                Dimensions = new Vector2(16, 16),
                ArrayDimensions = new Dictionary<FieldBoardObjectSurfaceType, Int32Vector2>
                {
                    { FieldBoardObjectSurfaceType.StandardBlue, new Int32Vector2(8, 4) },
                    { FieldBoardObjectSurfaceType.StandardBeige, new Int32Vector2(8, 4) },
                    { FieldBoardObjectSurfaceType.StandardYellow, new Int32Vector2(8, 4) },
                    { FieldBoardObjectSurfaceType.StandardOrange, new Int32Vector2(8, 4) },
                    { FieldBoardObjectSurfaceType.StandardGreen, new Int32Vector2(8, 4) },
                    { FieldBoardObjectSurfaceType.StandardBlack, new Int32Vector2(8, 4) },
                    { FieldBoardObjectSurfaceType.StandardGray, new Int32Vector2(8, 4) },
                    { FieldBoardObjectSurfaceType.StandardSand, new Int32Vector2(8, 4) }
                },
                ArrayOffsets = new Dictionary<FieldBoardObjectSurfaceType, Int32Vector2>
                {
                    { FieldBoardObjectSurfaceType.StandardBlue, new Int32Vector2(0, 12) },
                    { FieldBoardObjectSurfaceType.StandardBeige, new Int32Vector2(8, 12) },
                    { FieldBoardObjectSurfaceType.StandardYellow, new Int32Vector2(0, 8) },
                    { FieldBoardObjectSurfaceType.StandardOrange, new Int32Vector2(8, 8) },
                    { FieldBoardObjectSurfaceType.StandardGreen, new Int32Vector2(0, 4) },
                    { FieldBoardObjectSurfaceType.StandardBlack, new Int32Vector2(8, 4) },
                    { FieldBoardObjectSurfaceType.StandardGray, new Int32Vector2(0, 0) },
                    { FieldBoardObjectSurfaceType.StandardSand, new Int32Vector2(8, 0) }
                }
            };
        }
    }
}
