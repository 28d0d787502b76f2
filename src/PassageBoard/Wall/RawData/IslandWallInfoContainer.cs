/*
 * Declares the three change events that IWallInfoContainer requires, on a partial container class
 * with an empty constructor.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.Wall.RawData
{
    public partial class IslandWallInfoContainer : IWallInfoContainer
    {
        public event EventHandler<EventArgs<WallInfo>> WallInfoAdded;
        public event EventHandler<EventArgs<Int32Vector2>> WallInfoRemoved;
        public event EventHandler<EventArgs<WallInfo>> WallInfoUpdated;

        public IslandWallInfoContainer()
        {

        }
    }

}
