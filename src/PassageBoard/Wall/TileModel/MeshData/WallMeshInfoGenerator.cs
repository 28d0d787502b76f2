/*
 * Builds the render meshes for every wall tile in the dictionary it is given. Each tile gets four
 * separate meshes: edge strips, a filled top, outer side faces that drop toward the viewer, and a
 * gray shadow skirt around the base of the sides. Per-tile edge geometry is read from
 * WallGeometryInfo and UVs come from WallMeshUvMath. The side and shadow corners look up
 * neighbouring tiles in the same dictionary to handle concave corners, so that dictionary must
 * hold every wall that is to be meshed.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.Wall.TileModel.GeometryData;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Wall.TileModel.MeshData {
  public class WallMeshInfoGenerator {
    /// <summary>
    /// Index pattern for one quad: two triangles (0,1,2) and (0,2,3) that share the diagonal from
    /// vertex 0 to vertex 2.
    /// </summary>
    private static readonly int[] SquareTrianglesPattern = new[] { 0, 1, 2, 0, 2, 3 };

    public const float SideWidth = 0.1f;
    public const float SideHeight = 0.5f;
    public const float SideDepth = 1.09f;
    public const float SideDepthDiv2 = SideDepth / 2f;
    /// <summary>
    /// Shadow offsets: 0.15 toward positive X and negative Y, 0.05 toward negative X and positive
    /// Y, so the skirt is wider on those first two sides.
    /// </summary>
    public const float ShadowThicknessRB = 0.15f;
    public const float ShadowThicknessLT = 0.05f;

    private readonly IDictionary<Int32Vector2, WallGeometryInfo> _wallGeometryInfos;
    private readonly Color _sideColor;
    private readonly Color _topColor;
    private readonly WallMeshUvMath _wallMeshUvMath;

    public WallMeshInfoGenerator(IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos, Vector2 wallTexelSize,
        RectArea wallTopTextureArea, Color sideColor, Color topColor) {
      _wallGeometryInfos = wallGeometryInfos;
      _wallMeshUvMath = new WallMeshUvMath(wallTexelSize, wallTopTextureArea);
      _sideColor = sideColor;
      _topColor = topColor;
    }

    public WallMeshInfo[] GenerateWallMeshInfos() {
      // The array is sized from the dictionary count and filled in enumeration order, so its order
      // follows the dictionary and not board position.
      var meshInfoList = new WallMeshInfo[_wallGeometryInfos.Count];
      var c = 0;
      foreach (var kv in _wallGeometryInfos) {
        var wallGeometryInfo = kv.Value;
        var wallMeshInfo = new WallMeshInfo(wallGeometryInfo.BoardPosition, wallGeometryInfo.Position);
        wallMeshInfo.Edges = CreateEdges(wallGeometryInfo);
        wallMeshInfo.Top = CreateTop(wallGeometryInfo);
        wallMeshInfo.Sides = CreateSides(wallGeometryInfo);
        wallMeshInfo.Shadow = CreateShadow(wallGeometryInfo);
        meshInfoList[c++] = wallMeshInfo;
      }

      return meshInfoList;
    }

    protected PassageBoard.MeshData CreateEdges(WallGeometryInfo wallGeometryInfo) {
      var meshData = new PassageBoard.MeshData();
      // Each present edge becomes its own quad: inner and outer vertices, edge UVs and the top
      // colour.
      for (var i = 0; i < wallGeometryInfo.Edges.Length; i++) {
        var edgeInfoNullable = wallGeometryInfo.Edges[i];
        if (!edgeInfoNullable.HasValue) {
          continue;
        }

        var edgeInfo = edgeInfoNullable.Value;
        meshData.AddToVertices(edgeInfo.Inner0);
        meshData.AddToVertices(edgeInfo.Outer0);
        meshData.AddToVertices(edgeInfo.Outer1);
        meshData.AddToVertices(edgeInfo.Inner1);
        meshData.AddToUv(_wallMeshUvMath.WallEdgeUvFromVertex(edgeInfo.Inner0, wallGeometryInfo.BoardPosition));
        meshData.AddToUv(_wallMeshUvMath.WallEdgeUvFromVertex(edgeInfo.Outer0, wallGeometryInfo.BoardPosition));
        meshData.AddToUv(_wallMeshUvMath.WallEdgeUvFromVertex(edgeInfo.Outer1, wallGeometryInfo.BoardPosition));
        meshData.AddToUv(_wallMeshUvMath.WallEdgeUvFromVertex(edgeInfo.Inner1, wallGeometryInfo.BoardPosition));
        meshData.AddToColors(_topColor);
        meshData.AddToColors(_topColor);
        meshData.AddToColors(_topColor);
        meshData.AddToColors(_topColor);
        // The pattern indices are made relative to the quad's first vertex, which is four back
        // from the current count.
        meshData.AddToTriangles(SquareTrianglesPattern, meshData.VerticesCount - 4);
      }

      return meshData;
    }

    protected PassageBoard.MeshData CreateTop(WallGeometryInfo wallGeometryInfo) {
      var meshData = new PassageBoard.MeshData();
      // This counts every vertex added to the top polygon, and so sets how many fan triangles
      // follow.
      var innerVerticesCountPlus2 = 0;
      // Edges are walked in reverse index order, so the polygon outline is emitted in that order.
      for (var i = wallGeometryInfo.Edges.Length - 1; i >= 0; i--) {
        var edgeInfoNullable = wallGeometryInfo.Edges[i];
        if (edgeInfoNullable.HasValue) {
          var edgeInfo = edgeInfoNullable.Value;
          meshData.AddToVertices(edgeInfo.Inner0);
          meshData.AddToVertices(edgeInfo.Inner1);
          meshData.AddToUv(
            _wallMeshUvMath.WallTopUvFromVertex(edgeInfo.Inner0, wallGeometryInfo.BoardPosition)
          );
          meshData.AddToUv(
            _wallMeshUvMath.WallTopUvFromVertex(edgeInfo.Inner1, wallGeometryInfo.BoardPosition)
          );
          meshData.AddToColors(_topColor);
          meshData.AddToColors(_topColor);
          innerVerticesCountPlus2 += 2;
        } else if (i % 2 == 1 && Math1D.At(wallGeometryInfo.Edges, i - 1) == null  &&
                   Math1D.At(wallGeometryInfo.Edges, i + 1) == null) {
          // An odd-indexed missing edge whose two index neighbours are both missing adds a single
          // point instead. That point lies half a tile from the tile centre along that direction,
          // so the outline still reaches the tile boundary there.
          var v = Int32Vector2.ToVector2(Int32Vector2.DirectionAt(i)) * BW.BoardObjectWorldSizeDiv2 + wallGeometryInfo.Position;
          meshData.AddToVertices(v);
          meshData.AddToUv(_wallMeshUvMath.WallTopUvFromVertex(v, wallGeometryInfo.BoardPosition));
          meshData.AddToColors(_topColor);
          innerVerticesCountPlus2++;
        }
      }

      // Triangle fan from vertex 0: n outline vertices give n-2 triangles, e.g. 8 vertices give
      // triangles (0,1,2) through (0,6,7).
      for (var i = 0; i < innerVerticesCountPlus2 - 2; i++) {
        meshData.AddToTriangles(0, 0);
        meshData.AddToTriangles(i + 1, 0);
        meshData.AddToTriangles(i + 2, 0);
      }

      return meshData;
    }

    protected PassageBoard.MeshData CreateSides(WallGeometryInfo wallGeometryInfo) {
      var meshData = new PassageBoard.MeshData();
      var leftIndex = Int32Vector2.FindDirectionIndex(Int32Vector2.Left);
      // The loop runs from the Left direction index up to and including Directions.Length, which
      // wraps to index 0. Only edges in that span get side faces.
      for (var i0 = leftIndex; i0 <= Int32Vector2.Directions.Length; i0++) {
        var i1 = Math1D.IndexModulo(i0, Int32Vector2.Directions.Length);
        var edgeInfoNullable = wallGeometryInfo.Edges[i1];
        if (!edgeInfoNullable.HasValue) {
          continue;
        }

        var e = edgeInfoNullable.Value;
        // The outer edge points sit at z 0, while the two derived side points sit at z SideDepth,
        // one side height lower in y.
        meshData.AddToVertices(new Vector3(e.Outer0.x, e.Outer0.y, 0));
        meshData.AddToVertices(OuterEdgeVertexToOuterSideVertex(wallGeometryInfo, i1, 1));
        meshData.AddToVertices(OuterEdgeVertexToOuterSideVertex(wallGeometryInfo, i1, -1));
        meshData.AddToVertices(new Vector3(e.Outer1.x, e.Outer1.y, 0));
        // All four vertices share one UV point, so the whole side face samples a single spot of
        // the texture.
        meshData.AddToUv(new Vector2(0.126f, 0));
        meshData.AddToUv(new Vector2(0.126f, 0));
        meshData.AddToUv(new Vector2(0.126f, 0));
        meshData.AddToUv(new Vector2(0.126f, 0));
        meshData.AddToColors(_sideColor);
        meshData.AddToColors(_sideColor);
        meshData.AddToColors(_sideColor);
        meshData.AddToColors(_sideColor);
        meshData.AddToTriangles(SquareTrianglesPattern, meshData.VerticesCount - 4);
      }

      return meshData;
    }

    protected PassageBoard.MeshData CreateShadow(WallGeometryInfo wallGeometryInfo) {
      var meshData = new PassageBoard.MeshData();
      for (var i = 0; i < Int32Vector2.Directions.Length; i++) {
        var edgeInfoNullable = wallGeometryInfo.Edges[i];
        if (!edgeInfoNullable.HasValue) {
          continue;
        }

        var e = edgeInfoNullable.Value;
        // The shadow starts from the bottom corners of the side face, flattened to z 0, and pushes
        // them outward by the shadow thickness. No UVs are added to this mesh.
        var outerSideVertex0 = OuterEdgeVertexToOuterSideVertex(wallGeometryInfo, i, 1);
        var outerSideVertex1 = OuterEdgeVertexToOuterSideVertex(wallGeometryInfo, i, -1);
        outerSideVertex0.z = 0;
        outerSideVertex1.z = 0;
        var outerShadowVertex0 = InnerShadowVertexToOuterShadowVertex(wallGeometryInfo, i, 1, outerSideVertex0);
        var outerShadowVertex1 = InnerShadowVertexToOuterShadowVertex(wallGeometryInfo, i, -1, outerSideVertex1);
        meshData.AddToVertices(outerSideVertex0);
        meshData.AddToVertices(outerShadowVertex0);
        meshData.AddToVertices(outerShadowVertex1);
        meshData.AddToVertices(outerSideVertex1);
        meshData.AddToColors(Color.gray);
        meshData.AddToColors(Color.gray);
        meshData.AddToColors(Color.gray);
        meshData.AddToColors(Color.gray);
        meshData.AddToTriangles(SquareTrianglesPattern, meshData.VerticesCount - 4);
      }

      return meshData;
    }

    private Vector3 OuterEdgeVertexToOuterSideVertex(WallGeometryInfo wallGeometryInfo, int edgeIndex,
        int outerVertexDirection) {
      var edges = wallGeometryInfo.Edges;
      // Precondition: the edge at edgeIndex must be present, or Value throws. Callers only pass
      // present edges.
      var edgeInfo = edges[edgeIndex].Value;
      var outerSideVertex0 = edgeInfo.OuterByDirection(outerVertexDirection);
      float outerSideVertexSideXOffset;
      // Edges 2 and 6 check the neighbouring edge on the vertex side. If it is missing, the x
      // offset is used only when a concave corner edge exists in the adjacent tile, and is 0
      // otherwise.
      if (edgeIndex == 2 || edgeIndex == 6) {
        var edgeIndow = Math1D.IndexModulo(edgeIndex + outerVertexDirection, edges.Length);
        var neighbourEdgeO = edges[edgeIndow];
        if (neighbourEdgeO == null) {
          // check if its connected to a concave corner
          var concaveEdgeInfoNullable = ConnectedConcaveCornerEdge(wallGeometryInfo, edgeIndex, outerVertexDirection);
          outerSideVertexSideXOffset = concaveEdgeInfoNullable == null
              ? 0f
              : OuterSideOffsetXForLeftOrRightWallSide(FlipX(edgeIndex), -outerVertexDirection);
        } else {
          outerSideVertexSideXOffset = OuterSideOffsetXForLeftOrRightWallSide(edgeIndex, outerVertexDirection);
        }
      } else {
        outerSideVertexSideXOffset = OuterSideOffsetXForLeftOrRightWallSide(edgeIndex, outerVertexDirection);
      }

      // The outer point moves sideways by the offset, drops SideHeight in y and is pushed to
      // SideDepth in z.
      return new Vector3(outerSideVertex0.x + outerSideVertexSideXOffset, outerSideVertex0.y - SideHeight,
          SideDepth);
    }

    private float OuterSideOffsetXForLeftOrRightWallSide(int edgeIndex, int vertexDirectionIndex) {
      // For a direction with no x component, the diagonal neighbour on the vertex side supplies
      // it. The result is X times SideWidth, e.g. X = -1 gives -0.1.
      var direction = Int32Vector2.Directions[edgeIndex];
      if (direction.X == 0) {
        direction = Int32Vector2.Directions[Math1D.IndexModulo(edgeIndex + vertexDirectionIndex, 8)];
      }

      return direction.X * SideWidth;
    }

    private Vector3 InnerShadowVertexToOuterShadowVertex(WallGeometryInfo wallGeometryInfo, int edgeIndex,
        int outerVertexDirection, Vector3 innerShadowVertex) {
      var edges = wallGeometryInfo.Edges;
      var edgeInfo = edges[edgeIndex].Value;
      float outerSideVertexShadowXOffset, outerSideVertexShadowYOffset;
      // Edges 2 and 6 always take a y offset and gate the x offset. Edges 0 and 4 do the reverse.
      // All other edges take both offsets directly.
      if (edgeIndex == 2 || edgeIndex == 6) {
        var i = Math1D.IndexModulo(edgeIndex + outerVertexDirection, edges.Length);
        var neighbourEdgeNullable = edges[i];
        outerSideVertexShadowYOffset = OuterShadowOffsetYForTopOrBottomWallSide(edgeIndex, outerVertexDirection);
        if (neighbourEdgeNullable == null) {
          var concaveEdgeInfoNullable = ConnectedConcaveCornerEdge(wallGeometryInfo, edgeIndex, outerVertexDirection);
          outerSideVertexShadowXOffset = concaveEdgeInfoNullable == null
              ? 0f
              : OuterShadowOffsetXForLeftOrRightWallSide(FlipX(edgeIndex), -outerVertexDirection);
        } else {
          outerSideVertexShadowXOffset = OuterShadowOffsetXForLeftOrRightWallSide(edgeIndex, outerVertexDirection);
        }
      } else if (edgeIndex == 0 || edgeIndex == 4) {
        var i = Math1D.IndexModulo(edgeIndex + outerVertexDirection, edges.Length);
        var neighbourEdgeNullable = edges[i];
        outerSideVertexShadowXOffset = OuterShadowOffsetXForLeftOrRightWallSide(edgeIndex, outerVertexDirection);
        if (neighbourEdgeNullable == null) {
          var concaveEdgeInfoNullable = ConnectedConcaveCornerEdge(wallGeometryInfo, edgeIndex, outerVertexDirection);
          outerSideVertexShadowYOffset = concaveEdgeInfoNullable == null
              ? 0f
              : OuterShadowOffsetYForTopOrBottomWallSide(FlipY(edgeIndex), -outerVertexDirection);
        } else {
          outerSideVertexShadowYOffset = OuterShadowOffsetYForTopOrBottomWallSide(edgeIndex, outerVertexDirection);
        }
      } else {
        outerSideVertexShadowXOffset = OuterShadowOffsetXForLeftOrRightWallSide(edgeIndex, outerVertexDirection);
        outerSideVertexShadowYOffset = OuterShadowOffsetYForTopOrBottomWallSide(edgeIndex, outerVertexDirection);
      }

      return new Vector3(innerShadowVertex.x + outerSideVertexShadowXOffset,
          innerShadowVertex.y + outerSideVertexShadowYOffset,
          innerShadowVertex.z);
    }

    private float OuterShadowOffsetXForLeftOrRightWallSide(int edgeIndex, int vertexDirectionIndex) {
      var direction = Int32Vector2.Directions[edgeIndex];
      if (direction.X == 0) {
        direction =
            Int32Vector2.Directions[Math1D.IndexModulo(edgeIndex + vertexDirectionIndex, 8)];
      }

      // The sign of the chosen direction's X picks the thickness: positive gives +0.15, negative
      // gives -0.05, zero gives 0.
      if (direction.X > 0) {
        return ShadowThicknessRB;
      }

      if (direction.X < 0) {
        return -ShadowThicknessLT;
      }

      return 0f;
    }

    private float OuterShadowOffsetYForTopOrBottomWallSide(int edgeIndex, int vertexDirectionIndex) {
      var direction = Int32Vector2.Directions[edgeIndex];
      // Like the x case, but on Y: positive gives +0.05, negative gives -0.15.
      if (direction.Y == 0) {
        direction =
            Int32Vector2.Directions[
              Math1D.IndexModulo(edgeIndex + vertexDirectionIndex, 8)];
      }

      if (direction.Y > 0) {
        return ShadowThicknessLT;
      }

      if (direction.Y < 0) {
        return -ShadowThicknessRB;
      }

      return 0f;
    }

    private int FlipX(int edgeIndex) {
      // Computes (4 - i) mod 8, which swaps 0/4, 1/3 and 5/7 and keeps 2 and 6. For example, 5
      // becomes -1 and wraps to 7.
      edgeIndex *= -1;
      edgeIndex += 4;
      return Math1D.IndexModulo(edgeIndex, 8);
    }

    private int FlipY(int edgeIndex) {
      // Computes -i mod 8, which swaps 1/7, 2/6 and 3/5 and keeps 0 and 4. For example, 3 becomes
      // -3 and wraps to 5.
      edgeIndex += 2;
      edgeIndex *= -1;
      edgeIndex += 2;
      return Math1D.IndexModulo(edgeIndex, 8);
    }

    private WallEdgeGeometryInfo? ConnectedConcaveCornerEdge(WallGeometryInfo wallGeometryInfo, int edgeIndex,
        int vertexDirection) {
      // The tile two direction steps around from the edge, on the vertex side, is the one that may
      // form the concave corner. For example, edge 2 with direction +1 looks at the tile in
      // direction 4.
      var neighbourConcaveWallPosition = wallGeometryInfo.BoardPosition +
                                         Int32Vector2.Directions[
                                           Math1D.IndexModulo(edgeIndex + (2 * vertexDirection),
                                             Int32Vector2.Directions.Length)];
      WallGeometryInfo neighbourConcaveWallGeometryInfo;
      if (!_wallGeometryInfos.TryGetValue(neighbourConcaveWallPosition, out neighbourConcaveWallGeometryInfo)) {
        return null;
      }

      // That tile's edge one step back from edgeIndex is returned, e.g. edge 1 in the example
      // above. It may itself be null, and null is also returned when no wall occupies that tile.
      var edgeIndexOfNeighbour = Math1D.IndexModulo(
        edgeIndex - vertexDirection,
        neighbourConcaveWallGeometryInfo.Edges.Length
      );
      return neighbourConcaveWallGeometryInfo.Edges[edgeIndexOfNeighbour];
    }
  }
}
