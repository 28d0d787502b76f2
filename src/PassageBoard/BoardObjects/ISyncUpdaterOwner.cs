/*
 * Exposes the SyncUpdater that an object owns.
 */
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public interface ISyncUpdaterOwner
    {
        SyncUpdater SyncUpdater { get; }
    }
}
