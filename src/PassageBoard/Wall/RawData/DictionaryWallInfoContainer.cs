/*
 * Stores wall infos in a dictionary keyed by board position. After each add, remove or update it
 * raises the matching IWallInfoContainer event through EventRaiser, which is how listeners such as
 * WallEdgesBuilder learn of changes.
 */
using System;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard.Wall.RawData
{
    public class DictionaryWallInfoContainer : IWallInfoContainer
    {
        public event EventHandler<EventArgs<WallInfo>> WallInfoAdded;
        public event EventHandler<EventArgs<Int32Vector2>> WallInfoRemoved;
        public event EventHandler<EventArgs<WallInfo>> WallInfoUpdated;

        /// <summary>
        /// Exposes the live dictionary; changes made through it raise no events.
        /// </summary>
        public IDictionary<Int32Vector2, WallInfo> WallInfos
        {
            get { return _wallInfos; }
        }

        public DictionaryWallInfoContainer()
        {

        }

        public bool Contains(Int32Vector2 boardPosition)
        {
            return _wallInfos.ContainsKey(boardPosition);
        }

        public WallInfo Get(Int32Vector2 boardPosition)
        {
            WallInfo wallInfo;
            // Returns null when no wall info is stored at the position.
            _wallInfos.TryGetValue(boardPosition, out wallInfo);
            return wallInfo;
        }

        public void Add(WallInfo wallInfo)
        {
            // Dictionary.Add throws ArgumentException for a position already present, before any
            // event is raised.
            _wallInfos.Add(wallInfo.BoardPosition, wallInfo);

            EventRaiser.Instance.RaiseEvent(WallInfoAdded, new EventArgs<WallInfo>(wallInfo));
        }

        public void Remove(Int32Vector2 boardPosition)
        {
            // The removed event is raised even when nothing was stored at the position.
            _wallInfos.Remove(boardPosition);

            EventRaiser.Instance.RaiseEvent(WallInfoRemoved, new EventArgs<Int32Vector2>(boardPosition));
        }

        public void Update(WallInfo wallInfo)
        {
            // Inserts or replaces, so this also stores a new position, but it raises the updated
            // event rather than the added one.
            _wallInfos[wallInfo.BoardPosition] = wallInfo;

            EventRaiser.Instance.RaiseEvent(WallInfoUpdated, new EventArgs<WallInfo>(wallInfo));
        }

        private Dictionary<Int32Vector2, WallInfo> _wallInfos = new Dictionary<Int32Vector2, WallInfo>();
    }
}
