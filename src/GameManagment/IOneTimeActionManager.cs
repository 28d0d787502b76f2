/*
 * Tracks which OneTimeAction values were used: WasUsed queries, SetAsUsed marks, and
 * OneTimeActionUsed notifies listeners.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment {
    public interface IOneTimeActionManager
    {
        event EventHandler<System.EventArgs> OneTimeActionUsed;
        bool WasUsed(OneTimeAction modalWindowType);
        void SetAsUsed(OneTimeAction modalWindowType);
    }
}
