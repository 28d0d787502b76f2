/*
 * Added by Pool to each instance it creates, letting the object return itself.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.ObjectPooling
{
    public class PooledObject : MonoBehaviour
    {
        public Pool Pool { get; set; }

        public void ReturnToPool()
        {
            Pool.Return(gameObject);
        }
    }
}
