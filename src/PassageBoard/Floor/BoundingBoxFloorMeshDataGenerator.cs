/*
 * Turns a set of floor field board positions into one mesh that covers their whole bounding box,
 * holes included, instead of one quad per field. Add and Remove maintain the position set. The
 * first field added to an empty set fixes the surface type, unless SetFloorSurfaceType replaces
 * it. Generate splits the box along the surface's texture block grid, so each quad maps onto at
 * most one copy of the block and the texture repeats across blocks. FieldInfo carries each field's
 * board position, world position and surface type into the generators.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;

namespace Passage.Assets.Scripts.PassageBoard.Floor
{
    public class BoundingBoxFloorMeshDataGenerator : IFloorMeshDataGenerator
    {
        private FloorTextureData _floorTextureData;
        /// <summary>
        /// One value serves every quad, so a later field with a different surface type is drawn
        /// with this one.
        /// </summary>
        private FieldBoardObjectSurfaceType _fieldSurfaceType;
        private HashSet<Int32Vector2> _fieldPositions;

        public BoundingBoxFloorMeshDataGenerator(FloorTextureData floorTextureData)
        {
            _floorTextureData = floorTextureData;
            _fieldPositions = new HashSet<Int32Vector2>();
        }

        /// <summary>
        /// Indexes the four corners appended per quad (lower-left, upper-left, upper-right,
        /// lower-right), giving two triangles that share the 0–2 diagonal.
        /// </summary>
        public static readonly int[] SquareTrianglesDef = new int[]
        {
            // down triangle
            0, 1, 2,
            // up triangle
            0, 2, 3
        };

        public MeshData Generate()
        {
            Int32RectArea boundingBox = CalculateBoundingBox();
            // Converts the box into block indices: with a block width of 8, board X from 3 to 10
            // gives block columns 0 to 1.
            Int32RectArea bigTileBoundingBox = CalculateBigTileBoundingBox(boundingBox);
            MeshData meshData = new MeshData();

            Int32Vector2 surfaceIndexDimensions = _floorTextureData.ArrayDimensions[_fieldSurfaceType];
            // Counts the quads emitted so far, so each quad's triangle indices skip the four
            // vertices of every earlier quad.
            int counter = 0;
            for (int j = bigTileBoundingBox.YMin; j <= bigTileBoundingBox.YMax; j++)
            {
                for (int i = bigTileBoundingBox.XMin; i <= bigTileBoundingBox.XMax; i++)
                {
                    // Clips this block to the box, with exclusive upper edges. For box X 3 to 10
                    // and width 8, block 0 spans 3 to 8 and block 1 spans 8 to 11, so neighbouring
                    // quads share an edge coordinate.
                    int matrixX1 = Mathf.Max(i * surfaceIndexDimensions.X, boundingBox.XMin);
                    int matrixY1 = Mathf.Max(j * surfaceIndexDimensions.Y, boundingBox.YMin);
                    int matrixX2 = Mathf.Min((i + 1) * surfaceIndexDimensions.X, boundingBox.XMax + 1);
                    int matrixY2 = Mathf.Min((j + 1) * surfaceIndexDimensions.Y, boundingBox.YMax + 1);

                    // Lower and upper corners go through the same conversion and the same
                    // BoardObjectWorldSizeDiv2 shift, which keeps shared edges identical in world
                    // space.
                    float posX1 = BW.BoardPositionToWorldPosition(matrixX1) - BW.BoardObjectWorldSizeDiv2;
                    float posY1 = BW.BoardPositionToWorldPosition(matrixY1) - BW.BoardObjectWorldSizeDiv2;
                    float posX2 = BW.BoardPositionToWorldPosition(matrixX2) - BW.BoardObjectWorldSizeDiv2;
                    float posY2 = BW.BoardPositionToWorldPosition(matrixY2) - BW.BoardObjectWorldSizeDiv2;

                    Vector2 xyPosition = new Vector2(posX1, posY1);
                    Vector2 xYPosition = new Vector2(posX1, posY2);
                    Vector2 XYPosition = new Vector2(posX2, posY2);
                    Vector2 XyPosition = new Vector2(posX2, posY1);

                    meshData.AddToVertices(xyPosition);
                    meshData.AddToVertices(xYPosition);
                    meshData.AddToVertices(XYPosition);
                    meshData.AddToVertices(XyPosition);

                    // The UV rectangle comes from the same clipped area, so the quad shows only
                    // the part of the block it covers.
                    meshData.AddToUv(GetUv(new Int32RectArea(matrixX1, matrixX2, matrixY1, matrixY2)));
                    meshData.AddToTriangles(SquareTrianglesDef, counter * 4);
                    counter++;
                }
            }

            return meshData;
        }

        /// <summary>
        /// UV corners follow the vertex order used in Generate, and each corner is shifted by one
        /// texel: plus on its low sides, minus on its high sides.
        /// </summary>
        protected Vector2[] GetUv(Int32RectArea area)
        {
            Vector2 totalDimension = _floorTextureData.Dimensions;
            Vector2 linkDownLeft = GetUv(area.BottomLeft);
            Vector2 linkUpRight = linkDownLeft + new Vector2((area.Width - 1) / totalDimension.x, (area.Height - 1) / totalDimension.y);
            Vector2 linkUpLeft = new Vector2(linkDownLeft.x, linkUpRight.y);
            Vector2 linkDownRight = new Vector2(linkUpRight.x, linkDownLeft.y);

            Vector2 texelSize = _floorTextureData.TexelSize;

            return new Vector2[]
            {
                linkDownLeft + new Vector2(texelSize.x, texelSize.y),
                linkUpLeft + new Vector2(texelSize.x, -texelSize.y),
                linkUpRight + new Vector2(-texelSize.x, -texelSize.y),
                linkDownRight + new Vector2(-texelSize.x, texelSize.y)
            };
        }

        /// <summary>
        /// Maps a board cell to its cell inside the surface's block. C# remainder keeps the
        /// dividend's sign, so negatives are raised by one block size. Green, block (8,4) at offset
        /// (0,4), position (-3,5): (5,1), then (5,5), then (0.3125,0.3125) on a 16 by 16 grid.
        /// </summary>
        protected Vector2 GetUv(Int32Vector2 position)
        {
            Vector2 totalDimension = _floorTextureData.Dimensions;
            Int32Vector2 surfaceIndexDimensions = _floorTextureData.ArrayDimensions[_fieldSurfaceType];
            Int32Vector2 surfaceIndexOffset = _floorTextureData.ArrayOffsets[_fieldSurfaceType];

            int posX = position.X % surfaceIndexDimensions.X;
            int posY = position.Y % surfaceIndexDimensions.Y;

            if (posX < 0) { posX += surfaceIndexDimensions.X; }
            if (posY < 0) { posY += surfaceIndexDimensions.Y; }

            posX += surfaceIndexOffset.X;
            posY += surfaceIndexOffset.Y;

            return new Vector2(posX / totalDimension.x, posY / totalDimension.y);
        }

        public void Add(FieldInfo fieldInfo)
        {
            // Only a field added to an empty set sets the surface type, and that happens again
            // once every position has been removed.
            if (!_fieldPositions.Any())
            {
                _fieldSurfaceType = fieldInfo.SurfaceType;
            }

            _fieldPositions.Add(fieldInfo.BoardPosition);
        }

        public void Remove(Int32Vector2 fieldPosition)
        {
            _fieldPositions.Remove(fieldPosition);
        }

        public bool Exists(Int32Vector2 fieldPosition)
        {
            return _fieldPositions.Contains(fieldPosition);
        }

        public void SetFloorSurfaceType(FieldBoardObjectSurfaceType floorSurfaceType)
        {
            _fieldSurfaceType = floorSurfaceType;
        }

        protected Int32RectArea CalculateBoundingBox()
        {
            BoundingAreaBuilder builder = new BoundingAreaBuilder();

            foreach (Int32Vector2 fieldPostion in _fieldPositions)
            {
                builder.Add(fieldPostion);
            }

            return builder.GetArea();
        }

        protected Int32RectArea CalculateBigTileBoundingBox(Int32RectArea boundingBox)
        {
            Int32Vector2 surfaceIndexDimensions = _floorTextureData.ArrayDimensions[_fieldSurfaceType];
            int bigTileXMin = CalculateBigTileCoordinate(boundingBox.XMin, surfaceIndexDimensions.X);
            int bigTileXMax = CalculateBigTileCoordinate(boundingBox.XMax, surfaceIndexDimensions.X);
            int bigTileYMin = CalculateBigTileCoordinate(boundingBox.YMin, surfaceIndexDimensions.Y);
            int bigTileYMax = CalculateBigTileCoordinate(boundingBox.YMax, surfaceIndexDimensions.Y);

            return new Int32RectArea(bigTileXMin, bigTileXMax, bigTileYMin, bigTileYMax);
        }

        /// <summary>
        /// Integer division truncates toward zero, so negative positions take one extra step down.
        /// With dimension 8, position -3 gives 0 - 1 = -1, and position 5 gives 0.
        /// </summary>
        protected int CalculateBigTileCoordinate(int position, int dimension)
        {
            if (position >= 0)
            {
                position /= dimension;
            }
            else
            {
                position = (position / dimension) - 1;
            }

            return position;
        }
    }

    public struct FieldInfo
    {
        /// <summary>
        /// Grid coordinate that keys the field in both generators; Position is read only by the
        /// naive generator to place vertices.
        /// </summary>
        public readonly Int32Vector2 BoardPosition;
        public readonly Vector2 Position;
        public readonly FieldBoardObjectSurfaceType SurfaceType;

        public FieldInfo(Int32Vector2 boardPosition, Vector2 position, FieldBoardObjectSurfaceType surfaceType)
        {
            BoardPosition = boardPosition;
            Position = position;
            SurfaceType = surfaceType;
        }
    }
}
