using System.Collections.Generic;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding.LifeEventHandlers;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding.CreationHandlers
{
    /// <summary>
    /// Towers are solids that never move: a spawned tower marks its cell as a non-wall static solid
    /// on the board, and the tower's destruction frees the cell again. A cell is freed only by the
    /// tower that marked it, so a tower destroyed after a new one took its cell (on a rebuild)
    /// leaves the cell marked.
    /// </summary>
    public class TowerBoardObjectLifeEventsHandler : ICreationHandler<BoardObjectDescriptor, BoardObjectBehavior>, IDestructionHandler<BoardObjectBehavior>
    {
        private readonly Dictionary<Int32Vector2, BoardObjectBehavior> _towersByPosition = new Dictionary<Int32Vector2, BoardObjectBehavior>();

        public void HandleCreation(BoardObjectDescriptor descriptor, BoardObjectBehavior behavior)
        {
            _towersByPosition[descriptor.Position] = behavior;
            PassageBoardInfo.Current.PlaceNonWallStaticSolid(descriptor.Position);
        }

        public void HandleDestruction(BoardObjectBehavior behavior)
        {
            foreach (var entry in _towersByPosition)
            {
                if (entry.Value != behavior)
                {
                    continue;
                }

                _towersByPosition.Remove(entry.Key);
                if (PassageBoardInfo.Current != null && PassageBoardInfo.Current.HasStaticSolidAt(entry.Key))
                {
                    PassageBoardInfo.Current.RemoveStaticSolid(entry.Key);
                }
                return;
            }
        }
    }
}
