/*
 * Gives global static events for the end of a GameObject's life. NotifyDestroyed and
 * NotifyRecycled raise their own event first. Each then raises LifeEnded with the matching reason
 * and a null message, so LifeEnded subscribers see both cases. All raising goes through
 * EventRaiser.Instance.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;

namespace Passage.Assets.Scripts
{
    public static class GameObjectsLifeCycleEventAggregator
    {
        public static event EventHandler<LifeEndedEventArgs> LifeEnded;
        public static event EventHandler<EventArgs<GameObject>> Destroyed;
        public static event EventHandler<EventArgs<GameObject>> Recycled;

        /// <summary>
        /// Only direct callers can pass a non-null reasonMessage. The Destroyed and Recycled paths
        /// always pass null.
        /// </summary>
        public static void NotifyLifeEnded(GameObject gameObject, LifeEndedReason reason, string reasonMessage)
        {
            EventRaiser.Instance.RaiseEvent(LifeEnded, new LifeEndedEventArgs(gameObject, reason, reasonMessage));
        }

        public static void NotifyDestroyed(GameObject gameObject)
        {
            EventRaiser.Instance.RaiseEvent(Destroyed, new EventArgs<GameObject>(gameObject));
            NotifyLifeEnded(gameObject, LifeEndedReason.Destroyed, null);
        }

        public static void NotifyRecycled(GameObject gameObject)
        {
            EventRaiser.Instance.RaiseEvent(Recycled, new EventArgs<GameObject>(gameObject));
            NotifyLifeEnded(gameObject, LifeEndedReason.Recycled, null);
        }
    }

    /// <summary>
    /// Carries the object, the reason and an optional message to LifeEnded subscribers.
    /// </summary>
    public class LifeEndedEventArgs : EventArgs
    {
        public LifeEndedEventArgs(GameObject gameObject, LifeEndedReason reason, string reasonMessage)
        {
            GameObject = gameObject;
            Reason = reason;
            ReasonMessage = reasonMessage;
        }

        public GameObject GameObject { get; private set; }
        public LifeEndedReason Reason { get; private set; }
        public string ReasonMessage { get; private set; }
    }
}
