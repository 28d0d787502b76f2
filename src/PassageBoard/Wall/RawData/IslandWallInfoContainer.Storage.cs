/*
 * Keeps at most one WallInfo per board position in a dictionary and raises WallInfoAdded,
 * WallInfoRemoved or WallInfoUpdated after a change; listeners learn of every change only through
 * these events.
 */
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard.Wall.RawData
{
    /// <summary>
    /// The wall infos of one island of walls, by board position; each change raises its event.
    /// </summary>
    public partial class IslandWallInfoContainer
    {
        private readonly Dictionary<Int32Vector2, WallInfo> _wallInfos = new Dictionary<Int32Vector2, WallInfo>();

        public IEnumerable<WallInfo> WallInfos
        {
            get { return _wallInfos.Values; }
        }

        public bool Contains(Int32Vector2 boardPosition)
        {
            return _wallInfos.ContainsKey(boardPosition);
        }

        public WallInfo Get(Int32Vector2 boardPosition)
        {
            WallInfo wallInfo;
            // An unknown position yields WallInfo's default value rather than an exception.
            _wallInfos.TryGetValue(boardPosition, out wallInfo);
            return wallInfo;
        }

        public void Add(WallInfo wallInfo)
        {
            // A position already present makes Dictionary.Add throw before any event is raised;
            // Update is the way to replace an entry.
            _wallInfos.Add(wallInfo.BoardPosition, wallInfo);

            EventRaiser.Instance.RaiseEvent(WallInfoAdded, new EventArgs<WallInfo>(wallInfo));
        }

        public void Remove(Int32Vector2 boardPosition)
        {
            // Removing an absent position is a no-op and raises nothing.
            if (_wallInfos.Remove(boardPosition))
            {
                EventRaiser.Instance.RaiseEvent(WallInfoRemoved, new EventArgs<Int32Vector2>(boardPosition));
            }
        }

        public void Update(WallInfo wallInfo)
        {
            // The indexer adds a missing entry too, yet the event raised is still WallInfoUpdated,
            // not WallInfoAdded.
            _wallInfos[wallInfo.BoardPosition] = wallInfo;

            EventRaiser.Instance.RaiseEvent(WallInfoUpdated, new EventArgs<WallInfo>(wallInfo));
        }
    }
}
