/*
 * Carries the pool and the game object involved in a retrieval or return event.
 */
using System;

using UnityEngine;

namespace Passage.Assets.Scripts.ObjectPooling
{
    public class PoolEventArgs : EventArgs
    {
        public PoolEventArgs(Pool pool, GameObject gameObject)
        {
            Pool = pool;
            GameObject = gameObject;
        }

        public Pool Pool { get; private set; }
        public GameObject GameObject { get; private set; }
    }
}
