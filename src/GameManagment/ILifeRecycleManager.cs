/*
 * Life regeneration: regenerates a life, gives the next regeneration time (nullable) and remaining
 * span, raises an event when that time changes, and toggles removing a life after a game starts.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILifeRecycleManager
    {
        void Initialize();
        void RegenerateLife();
        DateTime? GetLifeRegenerationTime();
        TimeSpan GetLifeRegenerationTimeSpan();
        event EventHandler<EventArgs<DateTime?>> OnRegenerationLifeTimeChanged;
        void SetRemoveLifeAfterStartGame();
        void DisableRemoveLifeAfterStartGame();
    }
}
