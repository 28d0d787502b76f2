/*
 * Returns its pooled game object once more than TimeToLive seconds of Time.time have passed since
 * Start, checked on each fixed step; Start looks up the PooledObject only if none is set.
 */
using Passage.Assets.Scripts.ObjectPooling;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class TransientFxBehavior : MonoBehaviour
    {
        public float TimeToLive;

        private PooledObject _pooledObject;
        private float _startTimestamp;

        private void Start()
        {
            if (_pooledObject == null)
            {
                _pooledObject = GetComponent<PooledObject>();
            }

            _startTimestamp = Time.time;
        }

        private void FixedUpdate()
        {
            if ((Time.time - _startTimestamp) > TimeToLive)
            {
                _pooledObject.ReturnToPool();
            }
            
        }
    }
}
