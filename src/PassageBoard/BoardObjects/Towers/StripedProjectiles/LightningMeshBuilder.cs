/*
 * Builds a horizontal strip of up to _maxLength square cells and animates it by rewriting only its
 * texture coordinates. Build has the inner StripedProjectileMeshBuilder create and attach the
 * mesh, then lays out the vertices, default UVs and triangles once. Update rewrites the UV array
 * in place for the visible length and frame, then hands the whole data to the inner builder to
 * upload. This class changes no vertex or triangle array after Build, and Update needs Build to
 * have run first, because _meshData is created there.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles
{
    public class LightningMeshBuilder
    {
        private RectArea _textureSlice;
        private int _maxLength;
        private Vector3 _drawPositionOffset;

        private Vector2 _texelSize;

        private StripedProjectileMeshBuilder _internalMeshBuilder;
        private StripedProjectileMeshData _meshData;

        public LightningMeshBuilder(GameObject gameObject, Material material, RectArea textureSlice,
            int maxLength, Vector2 drawPositionOffset)
        {
            _textureSlice = textureSlice;
            _maxLength = maxLength;
            _drawPositionOffset = drawPositionOffset;

            // Cached once, so each frame can pull UV edges one texel inward; texelSize is a struct
            // copy, so a later texture change on the material is not seen here.
            _texelSize = material.mainTexture.texelSize;

            _internalMeshBuilder = new StripedProjectileMeshBuilder(gameObject, material);
        }

        public void Build()
        {
            _internalMeshBuilder.Build();

            CreateMeshData();
        }

        public void Update(int length, int frameIx)
        {
            UpdateMeshData(length, frameIx);
            UpdateMesh();
        }

        protected void CreateMeshData()
        {
            var vertices = new List<Vector3>();
            var uv = new List<Vector2>();
            var triangles = new List<int>();

            // Cell pIx spans x from -half + pIx*size to half + pIx*size and y from -half to half,
            // so cell 0 is centred on _drawPositionOffset and cells run toward +x; with size 1,
            // cell 2 spans x 1.5..2.5.
            for (var pIx = 0; pIx < _maxLength; ++pIx)
            {
                var x1 = -BW.BoardObjectWorldSizeDiv2 + pIx * BW.BoardObjectWorldSize;
                var y1 = -BW.BoardObjectWorldSizeDiv2;
                var x2 = x1 + BW.BoardObjectWorldSize;
                var y2 = BW.BoardObjectWorldSizeDiv2;

                // Corners go bottom-left, top-left, top-right, bottom-right, matching the default
                // UVs and the quad order of SquareTrianglesDef.
                vertices.Add(_drawPositionOffset + new Vector3(x1, y1));
                vertices.Add(_drawPositionOffset + new Vector3(x1, y2));
                vertices.Add(_drawPositionOffset + new Vector3(x2, y2));
                vertices.Add(_drawPositionOffset + new Vector3(x2, y1));

                uv.AddRange(new[] {Vector2.zero, Vector2.up, Vector2.one, Vector2.right});

                // Shifts the shared quad indices by 4 per cell; cell 2 gives 8,9,10,8,10,11.
                triangles.AddRange(StripedProjectileMeshBuilder.SquareTrianglesDef.Select(i => i + pIx * 4));
            }

            _meshData = new StripedProjectileMeshData(vertices.ToArray(), uv.ToArray(), triangles.ToArray());
        }

        protected void UpdateMeshData(int length, int frameIx)
        {
            // length must stay within 0.._maxLength, since uv holds 4 entries per cell for
            // _maxLength cells.
            for (var pIx = 0; pIx < length; ++pIx)
            {
                // Cells are read as a 5-column by 6-row grid, and the last visible cell uses the
                // row one below: frameIx 0, 1 and 2 give rows 5, 3 and 1, with end rows 4, 2 and
                // 0.
                var j = 5 - 2 * frameIx;
                int i;
                // Cells 0 and 1 use columns 0 and 1, then cells repeat columns 2, 3, 4; cell 5
                // gives 2 + 3 % 3 = 2.
                if (pIx <= 1) // first visible texel is 0 or 1
                    i = pIx;
                else  // cycle in 2..4
                    i = 2 + (pIx - 2) % 3;

                if (pIx == length - 1)
                {
                    // last visible has smaller part
                    j--;
                }

                var left = i / 5f;
                var right = (i + 1) / 5f;
                var top = j / 6f;
                var bottom = (j + 1) / 6f;

                UV.Remap(ref left, ref top, _textureSlice);
                UV.Remap(ref right, ref bottom, _textureSlice);

                // After UV.Remap, every edge moves one texel of the whole texture inward, keeping
                // samples off the neighbouring cells.
                left += _texelSize.x;
                right -= _texelSize.x;
                top += _texelSize.y;
                bottom -= _texelSize.y;

                // Writes straight into the array held by _meshData, so the next UpdateMesh uploads
                // these values.
                var uv = _meshData.Uv;
                // Corners 0 and 3 lie at the lower y, so they take v = j/6, while corners 1 and 2
                // take (j+1)/6.
                var ix = pIx * 4;

                // left-top corner
                uv[ix + 0].x = left;
                uv[ix + 0].y = top;

                // left-bottom corner
                uv[ix + 1].x = left;
                uv[ix + 1].y = bottom;

                // right-bottom corner
                uv[ix + 2].x = right;
                uv[ix + 2].y = bottom;

                // right-top corner
                uv[ix + 3].x = right;
                uv[ix + 3].y = top;
            }

            // Cells past length keep their geometry but all sample a 0.0001-wide square at the UV
            // origin instead of a grid cell.
            for (var pIx = length; pIx < _maxLength; ++pIx)
            {
                var ix = pIx * 4;
                var uv = _meshData.Uv;

                uv[ix + 0].x = 0;
                uv[ix + 0].y = 0;

                uv[ix + 1].x = 0.0001f;
                uv[ix + 1].y = 0;

                uv[ix + 2].x = 0.0001f;
                uv[ix + 2].y = 0.0001f;

                uv[ix + 3].x = 0;
                uv[ix + 3].y = 0.0001f;
            }
        }

        protected void UpdateMesh()
        {
            _internalMeshBuilder.UpdateMesh(_meshData);
        }
    }
}
