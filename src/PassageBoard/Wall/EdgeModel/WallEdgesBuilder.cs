/*
 * Keeps a model of wall edges in step with an IWallInfoContainer by reacting to its add, update
 * and remove events. An edge is a run of adjacent wall cells that share one facing direction. Each
 * contact at an even index of a wall info's contact array gives the cell one edge side. That side
 * either extends a parallel edge on a neighbouring cell, joins two such edges into one, or starts
 * a one-cell edge. When a cell loses its edges, the edges through it are split. Every change is
 * reported through WallEdgeAdded, WallEdgeUpdated and WallEdgeRemoved.
 */
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard.Wall.RawData;
using System;

namespace Passage.Assets.Scripts.PassageBoard.Wall.EdgeModel
{
    public class WallEdgesBuilder
    {
        /// <summary>
        /// Raised for each new edge, including edges made by joins and splits; a join raises it for
        /// the merged edge before it reports the two old edges as removed.
        /// </summary>
        public event EventHandler<EventArgs<WallEdge>> WallEdgeAdded;
        /// <summary>
        /// Raised when an edge grows by one cell at one end; the same object is passed, now with a
        /// moved NodeL or NodeR.
        /// </summary>
        public event EventHandler<EventArgs<WallEdge>> WallEdgeUpdated;
        public event EventHandler<EventArgs<WallEdge>> WallEdgeRemoved;

        /// <summary>
        /// Per-cell slots of four edges, one per facing index. Every cell an edge covers refers to
        /// the same WallEdge object, which lets a neighbour lookup find a whole edge.
        /// </summary>
        private WallEdgesContainer _wallEdgeContainer;

        /// <summary>
        /// Starts with no edges and reacts only to later events, so wall infos already in the
        /// container at construction are not turned into edges.
        /// </summary>
        public WallEdgesBuilder(IWallInfoContainer wallInfoContainer)
        {
            wallInfoContainer.WallInfoAdded += WallInfoContainer_WallInfoAdded;
            wallInfoContainer.WallInfoUpdated += WallInfoContainer_WallInfoUpdated;
            wallInfoContainer.WallInfoRemoved += WallInfoContainer_WallInfoRemoved;

            _wallEdgeContainer = new WallEdgesContainer();
        }

        private void WallInfoContainer_WallInfoAdded(object sender, EventArgs<WallInfo> e)
        {
            AddWallInfoEdges(e.Data);
        }

        private void WallInfoContainer_WallInfoUpdated(object sender, EventArgs<WallInfo> e)
        {
            // Removing first splits every old edge off this cell, so edges from stale contacts do
            // not survive the re-add.
            RemoveWallInfoEdges(e.Data.BoardPosition);
            AddWallInfoEdges(e.Data);
        }

        private void WallInfoContainer_WallInfoRemoved(object sender, EventArgs<Int32Vector2> e)
        {
            RemoveWallInfoEdges(e.Data);
        }

        private void AddWallInfoEdges(WallInfo wallInfo)
        {
            Int32Vector2 wallInfoPosition = wallInfo.BoardPosition;
            bool[] contacts = wallInfo.Contacts;
            // Only even contact indices are used, and contact i maps to facing index i / 2, so
            // contact 4 gives facing index 2.
            for (int i = 0; i < 8; i += 2)
            {
                if (contacts[i])
                {
                    AddWallInfoEdge(wallInfoPosition, i / 2);
                }
            }
        }

        private void AddWallInfoEdge(Int32Vector2 wallInfoBoardPosition, int edgeFacingDirectionIndex)
        {
            // The returned array is not used, but this call must come first because ExtendEdge
            // saves into this cell's array without creating it.
            WallEdge[] wallEdges = _wallEdgeContainer.EnsureEdgesAt(wallInfoBoardPosition);

            // Side +1 moves a parallel neighbour edge's NodeR to this cell and side -1 moves its
            // NodeL. After both calls lWallEdge.NodeR and rWallEdge.NodeL both equal this cell,
            // which is what JoinEdges checks.
            WallEdge lWallEdge = FindAndExtendParallelOrSplitPerpendicularEdgeOfNeighborWall(
                wallInfoBoardPosition, edgeFacingDirectionIndex, 1);

            WallEdge rWallEdge = FindAndExtendParallelOrSplitPerpendicularEdgeOfNeighborWall(
                wallInfoBoardPosition, edgeFacingDirectionIndex, -1);

            // When both sides were extended, the two edges meet at this cell and are merged. When
            // only one side was found, its extension already covers the cell.
            if (lWallEdge != null && rWallEdge != null)
            {
                JoinEdges(lWallEdge, rWallEdge);
            }
            else if (lWallEdge == null && rWallEdge == null)
            {
                // With no parallel neighbour on either side, the cell gets a one-cell edge whose
                // two nodes are both this cell.
                CreateEdge(edgeFacingDirectionIndex, wallInfoBoardPosition, wallInfoBoardPosition);
            }
        }

        private void RemoveWallInfoEdges(Int32Vector2 wallInfoBoardPosition)
        {
            // All four facing indices are tried, whatever the contacts were.
            for (int i = 0; i < 8; i += 2)
            {
                RemoveWallInfoEdge(wallInfoBoardPosition, i / 2);
            }
        }

        private void RemoveWallInfoEdge(Int32Vector2 wallInfoBoardPosition, int edgeFacingDirectionIndex)
        {
            WallEdge[] wallEdges = _wallEdgeContainer.EdgesAt(wallInfoBoardPosition);
            if (wallEdges == null)
            {
                return;
            }
            WallEdge wallEdge = wallEdges[edgeFacingDirectionIndex];
            if (wallEdge == null)
            {
                // Usually edges are removed whole. Not just single wall info of whole edge.
                // So if edge is null we assume it is removed with another wall info.
                return;
            }
            SplitEdge(wallEdge, wallInfoBoardPosition);
        }

        /// <summary>
        /// Returns the neighbour's parallel edge after extending it to this cell, or null. If there
        /// is no parallel edge but the neighbour has an edge at the perpendicular index, that edge
        /// is split at the neighbour cell and null is still returned.
        /// </summary>
        private WallEdge FindAndExtendParallelOrSplitPerpendicularEdgeOfNeighborWall(
            Int32Vector2 wallInfoBoardPosition, int edgeFacingDirectionIndex, int edgeSideDirection)
        {
            Int32Vector2 neighborWallInfoBoardPosition =
                NeighborWallInfoBoardPosition(wallInfoBoardPosition, edgeFacingDirectionIndex, edgeSideDirection);

            WallEdge[] neighborWallEdges = _wallEdgeContainer.EdgesAt(neighborWallInfoBoardPosition);

            WallEdge neighborWallEdge = FindParallelEdgeOfNeighborWall(neighborWallEdges, edgeFacingDirectionIndex);
            if (neighborWallEdge != null)
            {
                ExtendEdge(neighborWallEdge, wallInfoBoardPosition, edgeSideDirection);
                return neighborWallEdge;
            }

            neighborWallEdge = FindPerpendicularEdgeOfNeighborWall(neighborWallEdges, edgeFacingDirectionIndex, edgeSideDirection);
            if (neighborWallEdge != null)
            {
                SplitEdge(neighborWallEdge, neighborWallInfoBoardPosition);
            }

            return null;
        }

        /// <summary>
        /// Writes the edge into every cell from nodeL to nodeR, overwriting those cells' slots for
        /// this facing index, and then announces it.
        /// </summary>
        private WallEdge CreateEdge(int edgeFacingDirectionIndex, Int32Vector2 nodeL, Int32Vector2 nodeR)
        {
            WallEdge wallEdge = new WallEdge()
            {
                FacingDirectionIndex = edgeFacingDirectionIndex,
                FacingDirection = Int32Vector2.BaseDirections[edgeFacingDirectionIndex],
                NodeL = nodeL,
                NodeR = nodeR
            };
            _wallEdgeContainer.Save(wallEdge, nodeL, nodeR);

            RaiseWallEdgeAdded(wallEdge);

            return wallEdge;
        }

        /// <summary>
        /// Extend an edge in given direction.
        /// </summary>
        private void ExtendEdge(WallEdge wallEdge, Int32Vector2 extensionWallInfoBoardPosition, int edgeSideDirection)
        {
            // Only the one new cell needs saving, because the other cells already refer to this
            // edge.
            if (edgeSideDirection > 0)
            {
                wallEdge.NodeR = extensionWallInfoBoardPosition;
            }
            else
            {
                wallEdge.NodeL = extensionWallInfoBoardPosition;
            }
            _wallEdgeContainer.Save(wallEdge, extensionWallInfoBoardPosition);

            RaiseWallEdgeUpdated(wallEdge);
        }

        private void JoinEdges(WallEdge lWallEdge, WallEdge rWallEdge)
        {
            // Both checks throw ArgumentException. Edges coming from AddWallInfoEdge pass them,
            // since the shared cell was just made NodeR of one edge and NodeL of the other.
            if (lWallEdge.FacingDirection != rWallEdge.FacingDirection)
            {
                throw new ArgumentException("Cannot join edges with different facing direction.");
            }
            if (lWallEdge.NodeR != rWallEdge.NodeL)
            {
                throw new ArgumentException("Cannot join wall edges. Common node not found.");
            }

            // The merged edge overwrites every cell's slot, so the two old objects are no longer
            // stored anywhere and are only announced as removed.
            CreateEdge(lWallEdge.FacingDirectionIndex, lWallEdge.NodeL, rWallEdge.NodeR);
            RaiseWallEdgeRemoved(lWallEdge);
            RaiseWallEdgeRemoved(rWallEdge);
        }

        /// <summary>
        /// Split the given edge at given board position. Null edge is created if with was a length of 1.
        /// </summary>
        private void SplitEdge(WallEdge wallEdge, Int32Vector2 splitBoardPosition)
        {
            // Step from NodeL toward NodeR; it is zero for a one-cell edge, where NodeL equals
            // NodeR.
            Int32Vector2 wallEdgeWay = (wallEdge.NodeR - wallEdge.NodeL).TrimXY(1);
            if (wallEdgeWay == Int32Vector2.Zero)
            {
                // A one-cell edge can only be split at its own cell; any other position throws
                // ArgumentException.
                if (wallEdge.NodeL != splitBoardPosition)
                {
                    throw new ArgumentException("Cannot split edge in given position. Given position does not belong to edge.");
                }

                _wallEdgeContainer.Clear(splitBoardPosition, wallEdge.FacingDirectionIndex);
                RaiseWallEdgeRemoved(wallEdge);
                
                return;
            }

            // The left piece runs from NodeL to the cell before the split. For example, edge
            // (0,0)-(3,0) split at (1,0) has step (1,0), which gives the left piece (0,0)-(0,0)
            // and the right piece (2,0)-(3,0). The InDirectionalLine check decides whether a piece
            // is created.
            Int32Vector2 lEdgeNodeR = splitBoardPosition - wallEdgeWay;
            if (!Int32Vector2DirectionMath.InDirectionalLine(wallEdge.NodeL, lEdgeNodeR, -wallEdgeWay))
            {
                CreateEdge(wallEdge.FacingDirectionIndex, wallEdge.NodeL, lEdgeNodeR);
            }

            // Mirrors the left piece: it runs from the cell after the split to NodeR.
            Int32Vector2 rEdgeNodeL = splitBoardPosition + wallEdgeWay;
            if (!Int32Vector2DirectionMath.InDirectionalLine(rEdgeNodeL, wallEdge.NodeR, -wallEdgeWay))
            {
                CreateEdge(wallEdge.FacingDirectionIndex, rEdgeNodeL, wallEdge.NodeR);
            }

            // The new pieces already overwrote their own cells, so only the split cell still
            // refers to the old edge.
            _wallEdgeContainer.Clear(splitBoardPosition, wallEdge.FacingDirectionIndex);

            RaiseWallEdgeRemoved(wallEdge);
        }

        private WallEdge FindParallelEdgeOfNeighborWall(WallEdge[] neighborWallEdges, int edgeFacingDirectionIndex)
        {
            if (neighborWallEdges == null)
            {
                return null;
            }
            return neighborWallEdges[edgeFacingDirectionIndex];
        }

        private WallEdge FindPerpendicularEdgeOfNeighborWall(
            WallEdge[] neighborWallEdges, int edgeFacingDirectionIndex, int edgeSideDirection)
        {
            if (neighborWallEdges == null)
            {
                return null;
            }

            // Slot (facing - side) wrapped to four indices; for example, facing 1 with side +1
            // gives slot 0.
            int perpendicularEdgeDirectionIndex = Math1D.IndexModulo(edgeFacingDirectionIndex - edgeSideDirection, 4);

            return neighborWallEdges[perpendicularEdgeDirectionIndex];
        }

        private Int32Vector2 NeighborWallInfoBoardPosition(
            Int32Vector2 wallInfoBoardPosition, int edgeFacingDirectionIndex, int edgeSideDirection)
        {
            // Direction index (facing + side) wrapped to four indices; for example, facing 1 gives
            // base direction 2 for side +1 and 0 for side -1.
            int neighborWallDirectionIndex = Math1D.IndexModulo(edgeFacingDirectionIndex + edgeSideDirection, 4);

            Int32Vector2 neighborWallDirection = Int32Vector2.BaseDirections[neighborWallDirectionIndex];

            return wallInfoBoardPosition + neighborWallDirection;
        }

        private void RaiseWallEdgeAdded(WallEdge wallEdge)
        {
            if (WallEdgeAdded != null)
            {
                WallEdgeAdded(this, new EventArgs<WallEdge>(wallEdge));
            }
        }

        private void RaiseWallEdgeUpdated(WallEdge wallEdge)
        {
            if (WallEdgeUpdated != null)
            {
                WallEdgeUpdated(this, new EventArgs<WallEdge>(wallEdge));
            }
        }

        private void RaiseWallEdgeRemoved(WallEdge wallEdge)
        {
            if (WallEdgeRemoved != null)
            {
                WallEdgeRemoved(this, new EventArgs<WallEdge>(wallEdge));
            }
        }
    }
}
