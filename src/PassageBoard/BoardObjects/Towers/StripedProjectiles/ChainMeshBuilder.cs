/*
 * Builds a strip mesh for a chain-shaped projectile: one arrow quad at the far end of the length,
 * then chain-link quads repeated back toward x = 0, the last one cut to fit. The links move
 * sideways with a sine-driven vibration that is zero at both ends, and its frequency rises as the
 * chain gets shorter. The constructor checks the texture dimensions and picks a random phase.
 * Build must run once before Update, because Build creates the mesh data that every Update refills
 * before passing it to StripedProjectileMeshBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.Mathematics;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles {
    /// <summary>
    /// Serializable pixel-based description of a texture slice: its corners, pixels per unit, and
    /// the arrow and chain sizes in pixels.
    /// </summary>
    [Serializable]
    public class ChainTextureSliceInfo {
        public Vector2 SliceBottomLeft;
        public Vector2 SliceTopRight;
        public float PPU;
        public Vector2 ArrowSizeInPx;
        public Vector2 ChainSizeInPx;
    }

    public class ChainMeshBuilder {
        /// <summary>
        /// Frequency is 6 / length clamped to 0.3..300, e.g. length 2 gives 3, length 100 gives 0.3
        /// and length 0.01 gives 300.
        /// </summary>
        private const float VibrationFrequencyMin = 0.3f;
        private const float VibrationFrequencyMax = 300.0f;
        private const float VibrationFrequencyForOneUnit = 6.0f;

        private ChainTextureData _textureData;

        private Vector3 _drawPositionOffset;
        private float _drawLengthOffset;
        private Vector2 _texelSize;
        private float _frequency;
        /// <summary>
        /// Phase of the vibration. It advances every Update and feeds the sine in Amplitude.
        /// </summary>
        private float _theta;

        private StripedProjectileMeshBuilder _internalMeshBuilder;
        private StripedProjectileMeshData _meshData;

        public ChainMeshBuilder(GameObject gameObject, Material material, ChainTextureData textureData, Vector2 drawPositionOffset, float drawLengthOffset) {
            // Near-zero lengths and half-widths are rejected; a zero ChainLength would divide by
            // zero in the part ratio and stop the link loop from consuming any length.
            if (textureData.ArrowLength <= Mathf.Epsilon) {
                throw new InvalidOperationException("Invalid ChainTextureData. ArrowLength is zero.");
            }

            if (textureData.ArrowWidthDiv2 <= Mathf.Epsilon) {
                throw new InvalidOperationException("Invalid ChainTextureData. ArrowWidthDiv2 is zero.");
            }

            if (textureData.ChainLength <= Mathf.Epsilon) {
                throw new InvalidOperationException("Invalid ChainTextureData. ChainLength is zero.");
            }

            if (textureData.ChainWidthDiv2 <= Mathf.Epsilon) {
                throw new InvalidOperationException("Invalid ChainTextureData. ChainWidthDiv2 is zero.");
            }

            _textureData = textureData;
            _drawPositionOffset = drawPositionOffset;
            _drawLengthOffset = drawLengthOffset;
            // Texel size is used later to pull the UVs one texel in from each edge of the slice.
            _texelSize = material.mainTexture.texelSize;
            // A random starting phase means separate chains do not start their vibration in step.
            _theta = UnityEngine.Random.Range(0f, 300.0f * Mathf.PI * 2f);

            _internalMeshBuilder = new StripedProjectileMeshBuilder(gameObject, material);
        }

        /// <summary>
        /// Creates the mesh data that UpdateMeshData fills, so calling Update first would have no
        /// data object to fill.
        /// </summary>
        public void Build() {
            _internalMeshBuilder.Build();
            _meshData = new StripedProjectileMeshData();
        }

        public void Update(float length) {
            // Only positive lengths get the draw offset. If the sum falls below epsilon it becomes
            // 0, e.g. 0.3 with offset -0.5 gives 0.
            if (length > 0f) {
                length += _drawLengthOffset;

                if (length < Mathf.Epsilon) {
                    length = 0f;
                }
            }

            // A zero length uses the maximum frequency, which avoids dividing by zero.
            _frequency = length > Mathf.Epsilon
                             ? Mathf.Clamp(VibrationFrequencyForOneUnit / length,
                                           VibrationFrequencyMin,
                                           VibrationFrequencyMax)
                             : VibrationFrequencyMax;
            // Advances the phase by 2π × frequency × frame time, so the vibration rate does not
            // depend on frame rate.
            _theta += Math1D.PImul2 * Time.deltaTime * _frequency;

            UpdateMeshData(length);
            UpdateMesh();
        }

        /// <summary>
        /// Example with arrow 0.5, chain 1 and total 2.3: the arrow covers x 1.8 to 2.3, one full
        /// link covers 0.8 to 1.8, and a 0.8-ratio link covers 0 to 0.8, giving three quads. A
        /// total at or below the arrow length produces only a scaled arrow quad.
        /// </summary>
        protected void UpdateMeshData(float totalLength) {
            var roundCount = 0;
            float partRatio;

            var leftLength = totalLength;
            var length = totalLength;

            var vertices = new List<Vector3>();
            var uv = new List<Vector2>();
            var triangles = new List<int>();

            // Add Arrow element
            if (leftLength > _textureData.ArrowLength) {
                partRatio = 1f;
                leftLength -= _textureData.ArrowLength;
            } else {
                partRatio = leftLength / _textureData.ArrowLength;
                leftLength = 0f;
            }

            var amplitude0 = 0f;
            var amplitude1 = 0f;

            // The arrow's edges both have zero amplitude, so the chain is still where it meets the
            // arrow.
            AppendPartialChainElement(length, amplitude0, amplitude1,
                                      vertices, uv,
                                      _textureData.ArrowLength,
                                      _textureData.ArrowWidthDiv2,
                                      _textureData.ArrowUvSlice,
                                      partRatio);
            roundCount++;

            while (leftLength > 0f) {
                length = leftLength;
                leftLength -= _textureData.ChainLength;

                if (leftLength > 0f) {
                    partRatio = 1f;
                } else {
                    partRatio = length / _textureData.ChainLength;
                }

                // Each link's far edge reuses the previous link's near-edge amplitude, so
                // neighboring quads share edge offsets and the strip stays joined.
                amplitude1 = amplitude0;
                // Amplitude is sampled at the link's near edge. For the last link, leftLength is 0
                // or negative, which clamps the envelope to 0 and keeps the origin end still.
                amplitude0 = Amplitude(totalLength, leftLength);

                AppendPartialChainElement(length, amplitude0, amplitude1,
                                          vertices, uv,
                                          _textureData.ChainLength,
                                          _textureData.ChainWidthDiv2,
                                          _textureData.ChainUvSlice,
                                          partRatio);
                roundCount++;
            }

            // Every quad adds four vertices, so its triangle indices are shifted by 4 × the quad's
            // index.
            for (var i = 0; i < roundCount; ++i) {
                triangles.AddRange(StripedProjectileMeshBuilder.SquareTrianglesDef
                                                               .Select(p => p + i * 4));
            }

            _meshData.Override(vertices.ToArray(),
                               uv.ToArray(),
                               triangles.ToArray());
        }

        /// <summary>
        /// Adds four vertices and UVs for one quad, spanning x from length - elementLength ×
        /// partRatio to length, with each side lifted by its own amplitude. Vertex order is
        /// bottom-left, top-left, top-right, bottom-right, matching SquareTrianglesDef.
        /// </summary>
        protected void AppendPartialChainElement(float length,
                                                 float amplitude0, float amplitude1,
                                                 IList<Vector3> vertices, IList<Vector2> uv,
                                                 float elementLength, float elementWidthDiv2,
                                                 RectArea uvArea, float partRatio) {
            var x0 = length - elementLength*partRatio;
            var x1 = length;
            var y0 = -elementWidthDiv2;
            var y1 = +elementWidthDiv2;

            // Subtracting the draw length offset undoes the offset added in Update, e.g. offset
            // 0.2 on length 2 gives a mesh from -0.2 to 2.0.
            vertices.Add(new Vector3(x0 - _drawLengthOffset, y0 + amplitude0, 0f) + _drawPositionOffset);
            vertices.Add(new Vector3(x0 - _drawLengthOffset, y1 + amplitude0, 0f) + _drawPositionOffset);
            vertices.Add(new Vector3(x1 - _drawLengthOffset, y1 + amplitude1, 0f) + _drawPositionOffset);
            vertices.Add(new Vector3(x1 - _drawLengthOffset, y0 + amplitude1, 0f) + _drawPositionOffset);

            // A partial quad uses the right-hand part of its UV area, matching the far-end part of
            // the geometry it keeps.
            var u0 = uvArea.XMax - uvArea.Width*partRatio;
            var u1 = uvArea.XMax;
            var v0 = uvArea.YMin;
            var v1 = uvArea.YMax;

            // Both corners are remapped through UV.Remap against the texture data's UvSlice before
            // the inset is applied.
            UV.Remap(ref u0, ref v0, _textureData.UvSlice);
            UV.Remap(ref u1, ref v1, _textureData.UvSlice);

            // A one-texel inset on each side keeps sampling away from the slice edges.
            u0 += _texelSize.x;
            u1 -= _texelSize.x;
            v0 += _texelSize.y;
            v1 -= _texelSize.y;

            uv.Add(new Vector2(u0, v0));
            uv.Add(new Vector2(u0, v1));
            uv.Add(new Vector2(u1, v1));
            uv.Add(new Vector2(u1, v0));
        }

        protected void UpdateMesh() {
            _internalMeshBuilder.UpdateMesh(_meshData);
        }

        /// <summary>
        /// The envelope rises linearly from 0 to 1 over the first third of the total length and
        /// falls back to 0 at the far end; the result is 0.1 × sin(theta) × envelope. For total 3,
        /// length 1 gives 0.1 × sin and length 2 gives 0.05 × sin.
        /// </summary>
        public float Amplitude(float totalLength, float length) {
            var sin = Mathf.Sin(_theta);
            float dchm;
            var totalThird = totalLength/3f;

            if (length < totalThird) {
                dchm = Mathf.InverseLerp(0.0f, totalThird, length);
            } else {
                dchm = 1.0f - Mathf.InverseLerp(totalThird, totalLength, length);
            }

            var result = sin*dchm;


            return 0.1f*result;
        }
    }
}
