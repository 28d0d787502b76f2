/*
 * Keeps a global registry, reached through the static Instance, that maps each prefab to one Pool.
 * Add creates and subscribes a pool, and Get looks one up. The retrieval and return events of all
 * pools are re-raised here, so listeners can watch every pool at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.ObjectPooling
{
    public class Pools
    {
        public static Pools Instance = new Pools();

        private IDictionary<GameObject, Pool> _pools;

        private Pools()
        {
            _pools = new Dictionary<GameObject, Pool>();
        }

        public event EventHandler<PoolEventArgs> ObjectRetrieved;
        public event EventHandler<PoolEventArgs> ObjectReturned;

        public Pool Add(GameObject prefab)
        {
            if (prefab == null)
            {
                throw new System.ArgumentNullException("prefab");
            }

            var pool = new Pool(prefab);
            // Dictionary.Add throws if the prefab already has a pool.
            _pools.Add(prefab, pool);

            pool.ObjectRetrieved += Pool_ObjectRetrieved;
            pool.ObjectReturned += Pool_ObjectReturned;
            return pool;
        }

        public Pool Get(GameObject prefab)
        {
            if (prefab == null)
            {
                return null;
            }

            Pool pool;
            _pools.TryGetValue(prefab, out pool);

            // Null when no pool was added for this prefab.
            return pool;
        }

        public void DestroyAll()
        {
            foreach (var item in _pools)
            {
                DestroyPool(item.Value);
            }

            // Each pool destroys its objects before the registry forgets it.
            _pools.Clear();
        }

        private void DestroyPool(Pool pool)
        {
            pool.Destroy();
        }

        private void Pool_ObjectRetrieved(object sender, PoolEventArgs e)
        {
            if (ObjectRetrieved != null)
            {
                // Re-raised with the registry as sender, and the pool is in e.Pool; returned
                // events keep the pool as sender.
                ObjectRetrieved(this, e);
            }
        }

        private void Pool_ObjectReturned(object sender, PoolEventArgs e)
        {
            if (ObjectReturned != null)
            {
                ObjectReturned(sender, e);
            }
        }
    }
}
