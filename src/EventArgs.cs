using System;

namespace Passage.Assets.Scripts
{
    /// <summary>
    /// Event arguments that carry one value. Data is settable so that one instance can be reused.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public T Data { get; set; }

        public EventArgs()
        {
        }

        public EventArgs(T data)
        {
            Data = data;
        }
    }
}
