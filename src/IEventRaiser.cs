/*
 * Declares a contract for raising an EventHandler<TEventArgs>, either with ready-made arguments or
 * with a factory that produces them. Both overloads restrict TEventArgs to EventArgs types.
 */
using System;

namespace Passage.Assets.Scripts
{
    public interface IEventRaiser
    {
        void RaiseEvent<TEventArgs>(
            EventHandler<TEventArgs> eventHandler,
            Func<TEventArgs> eventArgsCreator)
            where TEventArgs : EventArgs;

        void RaiseEvent<TEventArgs>(
            EventHandler<TEventArgs> eventHandler,
            TEventArgs eventArgs)
            where TEventArgs : EventArgs;
    }
}
