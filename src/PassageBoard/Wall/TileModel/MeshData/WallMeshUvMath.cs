/*
 * Maps wall vertex positions to texture coordinates. Top UVs tile one texture region across a 4×4
 * block of board tiles, while edge UVs map each tile onto the region from 0 to 0.125 on both axes.
 * Both paths go through UvFromVertex.
 */
using UnityEngine;
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard;

namespace Passage.Assets.Scripts.PassageBoard.Wall.TileModel.MeshData {
  public class WallMeshUvMath {
    private readonly Vector2 _wallTexelSize;
    private readonly RectArea _wallTopTextureArea;

    public WallMeshUvMath(Vector2 wallTexelSize, RectArea wallTopTextureArea) {
      _wallTexelSize = wallTexelSize;
      _wallTopTextureArea = wallTopTextureArea;
    }

    public Vector2 WallTopUvFromVertex(Vector3 vertex, Int32Vector2 bTilePosition) {
      return UvFromVertex(vertex, bTilePosition, _wallTexelSize, Int32Vector2.One * 4, _wallTopTextureArea);
    }

    public Vector2 WallEdgeUvFromVertex(Vector2 vertex, Int32Vector2 bTilePosition) {
      return UvFromVertex(vertex, bTilePosition, _wallTexelSize, Int32Vector2.One, new RectArea(0f, 0.125f, 0f, 0.125f));
    }

    public Vector2 UvFromVertex(Vector2 vertex, Int32Vector2 bTilePosition, Vector2 texelSize,
        Int32Vector2 texturePartTileDimension, RectArea textureSlice) {
      // Divides by the tile world size and recentres so the tile centre reads 0.5. It then adds
      // the tile index modulo the block size and divides by that size. For example, tile X 5 in a
      // 4-tile block with local 0.25 gives (0.25+1)/4 = 0.3125, before the remap into the slice.
      var vx = vertex.x;
      var vy = vertex.y;
      vx /= BW.BoardObjectWorldSize;
      vy /= BW.BoardObjectWorldSize;
      vx += 0.5f - bTilePosition.X;
      vy += 0.5f - bTilePosition.Y;
      vx = (vx + Math1D.IndexModulo(bTilePosition.X, texturePartTileDimension.X)) / texturePartTileDimension.X;
      vy = (vy + Math1D.IndexModulo(bTilePosition.Y, texturePartTileDimension.Y)) / texturePartTileDimension.Y;
      UV.Remap(ref vx, ref vy, textureSlice);
      UV.ApplyTexelBorder(ref vx, ref vy, textureSlice, texelSize);
      return new Vector2(vx, vy);
    }
  }
}
