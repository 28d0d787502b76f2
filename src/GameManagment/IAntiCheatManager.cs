/*
 * Declares a single event that reports when cheating is detected.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IAntiCheatManager
    {
        event EventHandler<EventArgs> OnCheatDetection;
    }
}
