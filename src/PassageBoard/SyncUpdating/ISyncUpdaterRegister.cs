/*
 * Registers and unregisters sync-updatable objects, optionally with a delta time and then a delay
 * time.
 */
namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
    public interface ISyncUpdaterRegister
    {
        void Register(ISyncUpdatable updatable);

        void Register(ISyncUpdatable updatable, float deltaTime);

        void Register(ISyncUpdatable updatable, float deltaTime, float delayTime);

        void Unregister(ISyncUpdatable updatable);
    }
}
