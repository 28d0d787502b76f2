using System;

namespace Passage.Assets.Scripts
{
    /// <summary>
    /// Raises an event only when it has subscribers; the factory overload builds its arguments
    /// only then.
    /// </summary>
    public class EventRaiser : IEventRaiser
    {
        public static readonly EventRaiser Instance = new EventRaiser();

        public void RaiseEvent<TEventArgs>(EventHandler<TEventArgs> eventHandler, Func<TEventArgs> eventArgsCreator)
            where TEventArgs : EventArgs
        {
            if (eventHandler != null)
            {
                eventHandler(this, eventArgsCreator());
            }
        }

        public void RaiseEvent<TEventArgs>(EventHandler<TEventArgs> eventHandler, TEventArgs eventArgs)
            where TEventArgs : EventArgs
        {
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
    }
}
