using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding.CreationHandlers
{
    /// <summary>
    /// Gives the pushable part of a spawned crate or barrel the board's SyncUpdater, so it registers
    /// itself on Start.
    /// </summary>
    public class PushableBoardObjectCreationHandler
    {
        private readonly Func<SyncUpdater> _syncUpdaterProvider;

        public PushableBoardObjectCreationHandler(Func<SyncUpdater> syncUpdaterProvider)
        {
            _syncUpdaterProvider = syncUpdaterProvider;
        }

        public void PushableBoardObjectCreation(BoardObjectDescriptor descriptor, BoardObjectBehavior behavior)
        {
            var pushable = behavior.GetComponent<PushableBoardObjectBehavior>();
            if (pushable != null)
            {
                pushable.SyncUpdater = _syncUpdaterProvider();
            }
        }
    }
}
