/*
 * Turns a map of wall tiles into per-tile edge geometry: quads of inner and outer points for each
 * straight side edge and for each corner. The steps run in a fixed order. First, tiles are created
 * and flagged from their contacts. Next, every straight edge is built with random insets and
 * snapped to its neighbours' edges. Last, corner quads are stitched from the finished straight
 * edges, which the corner step reads with .Value. When regeneration data is given, only tiles
 * inside its area are rebuilt, and neighbour lookups fall back to its previous geometry so new
 * edges join the old ones.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Passage.Assets.Scripts.PassageBoard.Wall.RawData;
using Passage.Assets.Scripts.Mathematics;

namespace Passage.Assets.Scripts.PassageBoard.Wall.TileModel.GeometryData
{
	public class WallGeometryInfoGenerator
	{
		/// <summary>
		/// Range for the random inset taken off BW.BoardObjectWorldSizeDiv2, or off 0.44 at
		/// cornered ends, to place an edge's outer line. Random.Range with floats includes both
		/// bounds, so an inset of 0 is possible.
		/// </summary>
		public const float EdgeOffsetMin = 0.0f;
		public const float EdgeOffsetMax = 0.12f;

		/// <summary>
		/// Range for the random gap between outer and inner lines. It is drawn again for each end,
		/// so an edge's width can differ between its two ends.
		/// </summary>
		public const float EdgeThicknessMin = 0.08f;
		public const float EdgeThicknessMax = 0.2f;

		private IDictionary<Int32Vector2, WallInfo> _wallInfos;
		/// <summary>
		/// When null, every tile is built and neighbours come only from the new map. Otherwise it
		/// limits the rebuilt area, supplies fallback neighbours and turns on snapping to neighbour
		/// corner edges.
		/// </summary>
		private WallGeometryRegenerationData _regenerationData;

		public WallGeometryInfoGenerator(IDictionary<Int32Vector2, WallInfo> wallInfos, WallGeometryRegenerationData regenerationData)
		{
			_wallInfos = wallInfos;
			_regenerationData = regenerationData;
		}

		/// <summary>
		/// Creation must finish before calculation, because snapping looks up neighbours in the
		/// completed map. Each call draws new random values, so two calls on the same input give
		/// different shapes.
		/// </summary>
		public IDictionary<Int32Vector2, WallGeometryInfo> GenerateWallGeometryInfos()
		{
			IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos = CreateWallGeometryInfos();
			CalculateWallGeometryInfos(wallGeometryInfos);

			return wallGeometryInfos;
		}

		protected IDictionary<Int32Vector2, WallGeometryInfo> CreateWallGeometryInfos()
		{
			IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos = new Dictionary<Int32Vector2, WallGeometryInfo>();

			foreach(KeyValuePair<Int32Vector2, WallInfo> wallInfoMapping in _wallInfos)
			{
				Int32Vector2 boardPosition = wallInfoMapping.Key;
				WallInfo wallInfo = wallInfoMapping.Value;

				//Тайлы за границами области регенерации не обновляем.
				if(_regenerationData != null)
				{
					// The area test uses the dictionary key, but the info is built from
					// wallInfo.BoardPosition. Neighbour lookups expect the two to be equal.
					if(!_regenerationData.RegenerationLimitArea.Overlaps(wallInfoMapping.Key))
					{
						continue;
					}
				}
				
				WallGeometryInfo wallGeometryInfo = new WallGeometryInfo(wallInfo.BoardPosition, wallInfo.Position);

				InitializeWallGeometryInfo(wallGeometryInfo, wallInfo);

				wallGeometryInfos.Add(boardPosition, wallGeometryInfo);
			}

			return wallGeometryInfos;
		}

		/// <summary>
		/// Only sets flags here, and no points are computed. StraightEdges is set for even
		/// direction indices whose contact is set, and a CornerEdges type for odd indices.
		/// </summary>
		protected void InitializeWallGeometryInfo(WallGeometryInfo wallGeometryInfo, WallInfo wallInfo)
		{
			//Края.
			for (int i = 0; i < Int32Vector2.Directions.Length; i += 2)
			{
				if (wallInfo.Contacts[i])
				{
					wallGeometryInfo.StraightEdges[i / 2] = true;
				}
			}

			//Уголки.
			for (int i = 1; i < Int32Vector2.Directions.Length; i += 2)
			{
				bool nextContact = Math1D.At(wallInfo.Contacts, i + 1);
				bool previousContact = Math1D.At(wallInfo.Contacts, i - 1);

				// Worked cases: both sides set gives Convex, whatever the diagonal holds. The
				// diagonal plus exactly one side gives None. The diagonal alone gives Concave. No
				// diagonal and fewer than two sides leaves the corner untouched.
				if (wallInfo.Contacts[i] || (nextContact && previousContact))
				{
					WallCornerEdgeType wallCornerEdgeType;

					if (nextContact && previousContact)
					{
						wallCornerEdgeType = WallCornerEdgeType.Convex;
					}
					else if ((nextContact || previousContact) && (!nextContact || !previousContact))
					{
						wallCornerEdgeType = WallCornerEdgeType.None;
					}
					else
					{
						wallCornerEdgeType = WallCornerEdgeType.Concave;
					}

					wallGeometryInfo.CornerEdges[i / 2] = wallCornerEdgeType;
				}
			}
		}

		protected void CalculateWallGeometryInfos(IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos)
		{
			CalculateStraightEdgesForWallGeometryInfos(wallGeometryInfos);
			CalculateCornerEdgesForWallGeometryInfos(wallGeometryInfos);
		}

		protected void CalculateStraightEdgesForWallGeometryInfos(IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos)
		{
			foreach (KeyValuePair<Int32Vector2, WallGeometryInfo> wallGeometryInfoMapping in wallGeometryInfos)
			{
				CalculateStraightEdgesForWallGeometryInfo(wallGeometryInfoMapping.Value, wallGeometryInfos);
			}
		}

		protected void CalculateStraightEdgesForWallGeometryInfo(WallGeometryInfo wallGeometryInfo, IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos)
		{
			for (int directionIndex = 0; directionIndex < Int32Vector2.Directions.Length; directionIndex += 2)
			{
				if (wallGeometryInfo.StraightEdges[directionIndex / 2])
				{
					// corner0 is the corner at directionIndex + 1 and corner1 the one at
					// directionIndex - 1, both wrapped. Each decides how far its end reaches and
					// whether it continues into a neighbour.
					WallCornerEdgeType corner0 = wallGeometryInfo.CornerEdges[Math1D.IndexModulo(directionIndex + 1, Int32Vector2.Directions.Length) / 2];
					WallCornerEdgeType corner1 = wallGeometryInfo.CornerEdges[Math1D.IndexModulo(directionIndex - 1, Int32Vector2.Directions.Length) / 2];
					Quaternion edgeRotation = Int32Vector2.DirectionRotations[directionIndex];

					// The random edge is stored first, because TryConnect reads it back from Edges
					// and replaces it with the snapped version.
					WallEdgeGeometryInfo wallEdgeGeometryInfo = CreateWallStraightEdgeGeometryInfo(wallGeometryInfo.Position, edgeRotation, corner0, corner1);
					wallGeometryInfo.Edges[directionIndex] = wallEdgeGeometryInfo;

					// A neighbour's edge is used only if it already has a value. So which of two
					// adjacent tiles adapts to the other depends on the dictionary's enumeration
					// order.
					TryConnectStraightEdgeWithNeighborsStraightEdges(wallGeometryInfo, directionIndex, corner0, corner1, wallGeometryInfos);
				}
			}
		}

		protected void CalculateCornerEdgesForWallGeometryInfos(IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos)
		{
			foreach (KeyValuePair<Int32Vector2, WallGeometryInfo> wallGeometryInfoMapping in wallGeometryInfos)
			{
				CalculateCornerEdgesForWallGeometryInfo(wallGeometryInfoMapping.Value, wallGeometryInfos);
			}
		}

		protected void CalculateCornerEdgesForWallGeometryInfo(WallGeometryInfo wallGeometryInfo, IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos)
		{
			for (int directionIndex = 1; directionIndex < Int32Vector2.Directions.Length; directionIndex += 2)
			{
				WallCornerEdgeType wallCornerEdgeType = wallGeometryInfo.CornerEdges[directionIndex / 2];
				
				int nextDirectionIndex = Math1D.IndexModulo(directionIndex + 1, Int32Vector2.Directions.Length);
				int previousDirectionIndex = Math1D.IndexModulo(directionIndex - 1, Int32Vector2.Directions.Length);

				if (wallCornerEdgeType == WallCornerEdgeType.Convex)
				{
					// The edge at nextDirectionIndex has this corner as its corner1, at end 1. The
					// edge at previousDirectionIndex has it as its corner0, at end 0. The quad
					// bridges those two ends. Convex requires both adjacent side contacts, the
					// same contacts that flag these straight edges.
					WallEdgeGeometryInfo wallEdgeGeometryInfo = CreateWallCornerEdgeGeometryInfo(wallGeometryInfo.Edges[nextDirectionIndex].Value, wallGeometryInfo.Edges[previousDirectionIndex].Value);
					wallGeometryInfo.Edges[directionIndex] = wallEdgeGeometryInfo;
				}

				//Если это стена с вогнутым углом, её край не совпадает с краями соседних стен с вогнутыми углами.
				else if(wallCornerEdgeType == WallCornerEdgeType.Concave)
				{
					try
					{
						// A concave corner is closed with the neighbours' edges. The tile on the
						// next side gives its edge at previousDirectionIndex, and the tile on the
						// previous side gives its edge at nextDirectionIndex.
						WallGeometryInfo nextNeighborWallGeometryInfo = GetNeighborWallGeometryInfo(wallGeometryInfo, nextDirectionIndex, wallGeometryInfos);
						WallGeometryInfo previousNeighborWallGeometryInfo = GetNeighborWallGeometryInfo(wallGeometryInfo, previousDirectionIndex, wallGeometryInfos);

						WallEdgeGeometryInfo wallEdgeGeometryInfo = CreateWallCornerEdgeGeometryInfo(nextNeighborWallGeometryInfo.Edges[previousDirectionIndex].Value, previousNeighborWallGeometryInfo.Edges[nextDirectionIndex].Value);

						wallGeometryInfo.Edges[directionIndex] = wallEdgeGeometryInfo;
					}
					catch (Exception exception)
					{
						// A null neighbour or a neighbour edge without a value throws. The
						// exception is logged, this corner stays unset, and the other corners and
						// tiles are still built.
						Debug.LogException(exception);
					}
				}
			}
		}


		/// <summary>
		/// Builds the edge in a local frame, then rotates it by edgeRotation and moves it by
		/// position. In that frame, x runs from position toward the edge's side, and y runs along
		/// the edge with end 0 at positive y.
		/// </summary>
		protected WallEdgeGeometryInfo CreateWallStraightEdgeGeometryInfo(Vector2 position, Quaternion edgeRotation, WallCornerEdgeType corner0, WallCornerEdgeType corner1)
		{
			float innerX0;
			float outerX0;

			float innerX1;
			float outerX1;

			float innerY0;
			float outerY0;

			float innerY1;
			float outerY1;

			// Called once for each end, so the inset and thickness differ between the two ends.
			CalculateStraightEdgeXValues(out innerX0, out outerX0);
			CalculateStraightEdgeXValues(out innerX1, out outerX1);

			CalculateStraightEdgeYValues(1.0f, corner0, out innerY0, out outerY0);
			CalculateStraightEdgeYValues(-1.0f, corner1, out innerY1, out outerY1);

			Vector2 inner0 = new Vector2(innerX0, innerY0);
			Vector2 outer0 = new Vector2(outerX0, outerY0);
			Vector2 inner1 = new Vector2(innerX1, innerY1);
			Vector2 outer1 = new Vector2(outerX1, outerY1);

			// Quaternion * Vector2 goes through Unity's implicit Vector3 conversion, and the z
			// part is dropped when the result converts back.
			inner0 = edgeRotation * inner0;
			outer0 = edgeRotation * outer0;
			inner1 = edgeRotation * inner1;
			outer1 = edgeRotation * outer1;

			inner0 = inner0 + position;
			outer0 = outer0 + position;
			inner1 = inner1 + position;
			outer1 = outer1 + position;

			// The order inner0, outer0, outer1, inner1 goes around the quad. Snapping and corner
			// quads pick points by these Inner/Outer 0/1 roles.
			return new WallEdgeGeometryInfo(inner0, outer0, outer1, inner1);
		}

		protected void CalculateStraightEdgeXValues(out float innerX, out float outerX)
		{
			// Example: with inset 0.05 and thickness 0.1, innerX = BW.BoardObjectWorldSizeDiv2 -
			// 0.15. The thickness is at least 0.08, so the inner line is always nearer position.
			outerX = BW.BoardObjectWorldSizeDiv2 - UnityEngine.Random.Range(EdgeOffsetMin, EdgeOffsetMax);
			innerX = outerX - UnityEngine.Random.Range(EdgeThicknessMin, EdgeThicknessMax);
		}

		protected void CalculateStraightEdgeYValues(float cornerSign, WallCornerEdgeType wallCornerEdgeType, out float innerY, out float outerY)
		{
			switch (wallCornerEdgeType)
			{
				case WallCornerEdgeType.None:
				{
					// An end with no corner runs both lines out to BW.BoardObjectWorldSizeDiv2,
					// where it can meet the next tile's straight edge.
					outerY = BW.BoardObjectWorldSizeDiv2;
					innerY = BW.BoardObjectWorldSizeDiv2;
				}
				break;

				default:
				{
					float thickness = UnityEngine.Random.Range(EdgeThicknessMin, EdgeThicknessMax);

					outerY = 0.44f - UnityEngine.Random.Range(EdgeOffsetMin, EdgeOffsetMax);
					// Example: with insets 0.05 and 0.02 and thickness t, outerY = 0.39 and innerY
					// = 0.42 - Sin45 * t.
					innerY = 0.44f - UnityEngine.Random.Range(EdgeOffsetMin, EdgeOffsetMax) - Math1D.Sin45 * thickness;

					//Нижний угол стенки для вогнутых уголков по внутренней линии начинается раньше высоты внешней линии.
					if (wallCornerEdgeType == WallCornerEdgeType.Concave)
					{
						// After the swap, the extra Sin45 * thickness cut falls on the outer line
						// instead of the inner one.
						Math1D.Swap(ref outerY, ref innerY);
					}
				}
				break;
			}

			// The sign is applied after both branches, so for end 1 (cornerSign -1) the values
			// mirror to negative y.
			outerY = outerY * cornerSign;
			innerY = innerY * cornerSign;
		}


		protected void TryConnectStraightEdgeWithNeighborsStraightEdges(WallGeometryInfo wallGeometryInfo, int edgeDirectionIndex, WallCornerEdgeType corner0, WallCornerEdgeType corner1, IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos)
		{
			WallGeometryInfo straightEdgeNeighbor0WallGeometryInfo = null;
			WallGeometryInfo straightEdgeNeighbor1WallGeometryInfo = null;

			//Ближайшие окружающи края забора.
			if (corner0 == WallCornerEdgeType.None)
			{
				// End 0's neighbour is at edgeDirectionIndex + 2 and end 1's at edgeDirectionIndex
				// - 2. Both indices go to DirectionAt unwrapped. An end with a corner keeps a null
				// neighbour and is never snapped.
				straightEdgeNeighbor0WallGeometryInfo = GetNeighborWallGeometryInfo(wallGeometryInfo, edgeDirectionIndex + 2, wallGeometryInfos);
			}

			if (corner1 == WallCornerEdgeType.None)
			{
				straightEdgeNeighbor1WallGeometryInfo = GetNeighborWallGeometryInfo(wallGeometryInfo, edgeDirectionIndex - 2, wallGeometryInfos);
			}

			//Края забора должны доходить до краёв окружающих отрезков забора.
			bool edgeDirectionIsHorizontal = Int32Vector2.DirectionIsHorizontal(edgeDirectionIndex);
			WallEdgeGeometryInfo wallEdgeGeometryInfo = wallGeometryInfo.Edges[edgeDirectionIndex].Value;

			Vector2 edgeInner0 = wallEdgeGeometryInfo.Inner0;
			Vector2 edgeOuter0 = wallEdgeGeometryInfo.Outer0;
			Vector2 edgeInner1 = wallEdgeGeometryInfo.Inner1;
			Vector2 edgeOuter1 = wallEdgeGeometryInfo.Outer1;

			// Uses the neighbours' edges with the same direction index. End 0 adopts neighbour0's
			// end 1, and end 1 adopts neighbour1's end 0.
			GetStraightEdgeConnectionPointsFromNeighborsStraightEdges(edgeDirectionIndex, edgeDirectionIsHorizontal, straightEdgeNeighbor0WallGeometryInfo, straightEdgeNeighbor1WallGeometryInfo, ref edgeInner0, ref edgeOuter0, ref edgeInner1, ref edgeOuter1);

			//Края недостроенных стен состыковываем с уголками.
			if(_regenerationData != null)
			{
				// This runs after the straight snapping, so where a neighbour also has an edge at
				// the corner indices, those values win.
				GetStraightEdgeConnectionPointsFromNeighborsCornerEdges(edgeDirectionIndex, edgeDirectionIsHorizontal, straightEdgeNeighbor0WallGeometryInfo, straightEdgeNeighbor1WallGeometryInfo, ref edgeInner0, ref edgeOuter0, ref edgeInner1, ref edgeOuter1);
			}
			
			wallGeometryInfo.Edges[edgeDirectionIndex] = new WallEdgeGeometryInfo(edgeInner0, edgeOuter0, edgeOuter1, edgeInner1);
		}

		protected void GetStraightEdgeConnectionPointsFromNeighborsStraightEdges(int straightEdgeDirectionIndex, bool straightEdgeDirectionIsHorizontal, WallGeometryInfo neighbor0, WallGeometryInfo neighbor1, ref Vector2 inner0, ref Vector2 outer0, ref Vector2 inner1, ref Vector2 outer1)
		{
			GetStraightEdgeConnectionPointsFromNeighbors(straightEdgeDirectionIsHorizontal, neighbor0, neighbor1, straightEdgeDirectionIndex, straightEdgeDirectionIndex, ref inner0, ref outer0, ref inner1, ref outer1);
		}

		protected void GetStraightEdgeConnectionPointsFromNeighborsCornerEdges(int straightEdgeDirectionIndex, bool straightEdgeDirectionIsHorizontal, WallGeometryInfo neighbor0, WallGeometryInfo neighbor1, ref Vector2 inner0, ref Vector2 outer0, ref Vector2 inner1, ref Vector2 outer1)
		{
			int neighbor0EdgeDirectionIndex = Math1D.IndexModulo(straightEdgeDirectionIndex - 1, Int32Vector2.Directions.Length);
			int neighbor1EdgeDirectionIndex = Math1D.IndexModulo(straightEdgeDirectionIndex + 1, Int32Vector2.Directions.Length);

			GetStraightEdgeConnectionPointsFromNeighbors(straightEdgeDirectionIsHorizontal, neighbor0, neighbor1, neighbor0EdgeDirectionIndex, neighbor1EdgeDirectionIndex, ref inner0, ref outer0, ref inner1, ref outer1);
		}

		protected void GetStraightEdgeConnectionPointsFromNeighbors(bool straightEdgeDirectionIsHorizontal, WallGeometryInfo neighbor0, WallGeometryInfo neighbor1, int neighbor0EdgeDirectionIndex, int neighbor1EdgeDirectionIndex, ref Vector2 inner0, ref Vector2 outer0, ref Vector2 inner1, ref Vector2 outer1)
		{
			//Соседняя с левой стороны.
			if (neighbor0 != null && neighbor0.Edges[neighbor0EdgeDirectionIndex].HasValue)
			{
				WallEdgeGeometryInfo neighbor0EdgeGeometryInfo = neighbor0.Edges[neighbor0EdgeDirectionIndex].Value;

				GetStraightEdgeConnectionPointsFromNeighbor(neighbor0EdgeGeometryInfo.Inner1, neighbor0EdgeGeometryInfo.Outer1, straightEdgeDirectionIsHorizontal, ref inner0, ref outer0);
			}

			//Соседняя с правой стороны.
			if (neighbor1 != null && neighbor1.Edges[neighbor1EdgeDirectionIndex].HasValue)
			{
				WallEdgeGeometryInfo neighbor1EdgeGeometryInfo = neighbor1.Edges[neighbor1EdgeDirectionIndex].Value;

				GetStraightEdgeConnectionPointsFromNeighbor(neighbor1EdgeGeometryInfo.Inner0, neighbor1EdgeGeometryInfo.Outer0, straightEdgeDirectionIsHorizontal, ref inner1, ref outer1);
			}
		}

		/// <summary>
		/// Copies one coordinate only: x when directionIsHorizontal, y otherwise. The point's other
		/// coordinate keeps this tile's random value.
		/// </summary>
		protected void GetStraightEdgeConnectionPointsFromNeighbor(Vector2 neighborConnectedEdgeInner, Vector2 neighborConnectedEdgeOuter, bool directionIsHorizontal, ref Vector2 inner, ref Vector2 outer)
		{
			if (directionIsHorizontal)
			{
				inner.x = neighborConnectedEdgeInner.x;
				outer.x = neighborConnectedEdgeOuter.x;
			}
			else
			{
				inner.y = neighborConnectedEdgeInner.y;
				outer.y = neighborConnectedEdgeOuter.y;
			}
		}

		protected WallEdgeGeometryInfo CreateWallCornerEdgeGeometryInfo(WallEdgeGeometryInfo straight0, WallEdgeGeometryInfo straight1)
		{
			// Joins straight0's end 1 to straight1's end 0, keeping the inner, outer, outer, inner
			// order of straight edges.
			return new WallEdgeGeometryInfo(straight0.Inner1, straight0.Outer1, straight1.Outer0, straight1.Inner0);
		}

		protected WallGeometryInfo GetNeighborWallGeometryInfo(WallGeometryInfo wallGeometryInfo, int directionIndex, IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos)
		{
			WallGeometryInfo wallGeometryInfo0;
			
			Int32Vector2 neighborPosition = Int32Vector2.DirectionAt(directionIndex);
			wallGeometryInfos.TryGetValue(wallGeometryInfo.BoardPosition + neighborPosition, out wallGeometryInfo0);

			//Сосед лежит за границей регенерации тайлов; берём его из предыдущего состояния.
			if (wallGeometryInfo0 == null && _regenerationData != null)
			{
				// Only reached when the new map has no entry, so a tile rebuilt in this run wins
				// over its previous geometry. A null result means neither map has the tile.
				_regenerationData.PreviousWallGeometryInfos.TryGetValue(wallGeometryInfo.BoardPosition + neighborPosition, out wallGeometryInfo0);
			}

			return wallGeometryInfo0;
		}
	}
}
