/*
 * Object updated through SyncUpdate, which receives a SyncUpdateInfo.
 */
namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
    public interface ISyncUpdatable
    {
        void SyncUpdate(SyncUpdateInfo syncUpdateInfo);
    }
}
