/*
 * Store of wall infos keyed by board position, with contains, get, add, remove and update
 * operations. It has events for added, removed and updated walls, and the removal event carries
 * only the position.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.Wall.RawData
{
    public interface IWallInfoContainer
    {
        event EventHandler<EventArgs<WallInfo>> WallInfoAdded;

        event EventHandler<EventArgs<Int32Vector2>> WallInfoRemoved;

        event EventHandler<EventArgs<WallInfo>> WallInfoUpdated;

        bool Contains(Int32Vector2 boardPosition);

        WallInfo Get(Int32Vector2 boardPosition);

        void Add(WallInfo wallInfo);

        void Remove(Int32Vector2 boardPosition);

        void Update(WallInfo wallInfo);
    }
}
