/*
 * Builds the floor as one separate quad per field, placed around the field's world Position and
 * textured with that field's own cell of its surface block. Add computes and stores the quad under
 * its board position and appends six triangle indices. Remove drops the stored quad and the last
 * six indices. Every quad uses the same index pattern, so the triangle list depends only on how
 * many quads exist, not on which field each came from. Generate concatenates stored vertices and
 * UVs in dictionary order and attaches the accumulated triangles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;

namespace Passage.Assets.Scripts.PassageBoard.Floor
{
    public class NaiveFloorMeshDataGenerator : IFloorMeshDataGenerator
    {
        private FloorTextureData _floorTextureData;

        private IDictionary<Int32Vector2, FloorFieldMeshPartData> _fields;
        /// <summary>
        /// Six indices per stored quad, already offset to that quad's vertex range.
        /// </summary>
        private List<int> _triangles;

        public NaiveFloorMeshDataGenerator(FloorTextureData floorTextureData)
        {
            _floorTextureData = floorTextureData;

            _fields = new Dictionary<Int32Vector2, FloorFieldMeshPartData>();
            _triangles = new List<int>();
        }

        public static readonly int[] SquareTrianglesDef = new int[]
        {
            // down triangle
            0, 1, 2,
            // up triangle
            0, 2, 3
        };

        public MeshData Generate()
        {
            MeshData meshData = new MeshData();

            foreach (var keyValuePair in _fields)
            {
                FloorFieldMeshPartData meshPartData = keyValuePair.Value;
                meshData.AddToVertices(meshPartData.Vertices);
                meshData.AddToUv(meshPartData.Uv);
            }

            // Offset 0 because the stored indices already account for each quad's vertex position.
            meshData.AddToTriangles(_triangles, 0);
            return meshData;
        }

        public void Add(FieldInfo fieldInfo)
        {
            Vector3[] vertices = GetVertices(fieldInfo);
            Vector2[] uv = GetUv(fieldInfo);

            // Dictionary.Add throws on a position already present, before any triangles are
            // appended.
            _fields.Add(fieldInfo.BoardPosition, new FloorFieldMeshPartData(vertices, uv));

            AddFieldTriangles();
        }

        public void Remove(Int32Vector2 fieldPosition)
        {
            _fields.Remove(fieldPosition);
            RemoveFieldTriangles();
        }

        public bool Exists(Int32Vector2 fieldPosition)
        {
            return _fields.ContainsKey(fieldPosition);
        }

        /// <summary>
        /// Surface type here comes from each FieldInfo, so this only logs an error and changes
        /// nothing.
        /// </summary>
        public void SetFloorSurfaceType(FieldBoardObjectSurfaceType floorSurfaceType)
        {
			Debug.LogError ("hmm do czego ma slużyć ta klasa ?");
        }

        protected void AddFieldTriangles()
        {
            int fieldTrianglesCout = _triangles.Count;
            // Each quad adds six indices and four vertices, so the next quad starts at vertex 4 *
            // count / 6. With 12 indices stored, the new quad uses vertices 8 to 11.
            int vertexIndexOffset = 4 * fieldTrianglesCout / 6;

            var newTriangles = SquareTrianglesDef.Select(vIx => vIx + vertexIndexOffset);

            _triangles.AddRange(newTriangles);
        }

        protected void RemoveFieldTriangles()
        {
            _triangles.RemoveRange(_triangles.Count - 6, 6);
        }

        protected Vector3[] GetVertices(FieldInfo fieldInfo)
        {
            // Corners in the order lower-left, upper-left, upper-right, lower-right around
            // Position, matching the UV order and SquareTrianglesDef. The Vector2 sums convert to
            // Vector3 with z 0.
            Vector3[] vertices = new Vector3[]
            {
                fieldInfo.Position + Vector2.one * -BW.BoardObjectWorldSizeDiv2,
                fieldInfo.Position + new Vector2(-BW.BoardObjectWorldSizeDiv2, BW.BoardObjectWorldSizeDiv2),
                fieldInfo.Position + Vector2.one * BW.BoardObjectWorldSizeDiv2,
                fieldInfo.Position + new Vector2(BW.BoardObjectWorldSizeDiv2, -BW.BoardObjectWorldSizeDiv2)
            };

            return vertices;
        }

        protected Vector2[] GetUv(FieldInfo fieldInfo)
        {
            FloorTextureData floorTextureData = _floorTextureData;
            return GetUv(fieldInfo, floorTextureData);
        }

        protected Vector2[] GetUv(FieldInfo fieldInfo, FloorTextureData floorTextureData)
        {
            Vector2 baseUv = GetBaseUv(floorTextureData, fieldInfo);
            Vector2 texelSize = _floorTextureData.TexelSize;
            Vector2 fieldDimension = floorTextureData.Dimensions;
            // Each rectangle covers one cell, 1 / Dimensions wide and high (0.0625 on a 16 by 16
            // grid), with every corner pulled one texel inward.
            Vector2[] uvs = new Vector2[]
            {
                baseUv + new Vector2(texelSize.x, texelSize.y),
                baseUv + new Vector2(texelSize.x, 1 / fieldDimension.y - texelSize.y),
                baseUv + new Vector2(1 / fieldDimension.x - texelSize.x, 1 / fieldDimension.y - texelSize.y),
                baseUv + new Vector2(1 / fieldDimension.x - texelSize.x, texelSize.y)
            };

            return uvs;
        }

        protected Vector2 GetBaseUv(FloorTextureData floorTextureData, FieldInfo fieldInfo)
        {
            Int32Vector2 boardPosition = fieldInfo.BoardPosition;

            Vector2 totalDimension = floorTextureData.Dimensions;
            Int32Vector2 surfaceIndexDimensions = floorTextureData.ArrayDimensions[fieldInfo.SurfaceType];
            Int32Vector2 surfaceIndexOffset = floorTextureData.ArrayOffsets[fieldInfo.SurfaceType];

            // Cell within the surface block, then shifted by the block's offset and divided by the
            // grid size to give the cell's lower-left UV.
            int positionX = Math1D.IndexModulo(boardPosition.X, surfaceIndexDimensions.X);
            int positionY = Math1D.IndexModulo(boardPosition.Y, surfaceIndexDimensions.Y);

            positionX += surfaceIndexOffset.X;
            positionY += surfaceIndexOffset.Y;

            return new Vector2(positionX / totalDimension.x, positionY / totalDimension.y);
        }

        /// <summary>
        /// Keeps one field's geometry so Generate can reassemble the mesh without recomputing it.
        /// </summary>
        protected class FloorFieldMeshPartData
        {
            public FloorFieldMeshPartData(Vector3[] vertices, Vector2[] uv)
            {
                Vertices = vertices;
                Uv = uv;
            }

            public Vector3[] Vertices { get; private set; }
            public Vector2[] Uv { get; private set; }
        }
    }
}
