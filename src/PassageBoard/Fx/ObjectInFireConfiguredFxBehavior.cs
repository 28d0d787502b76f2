/*
 * Pooled fire effect that wraps an ObjectInFireFxBehavior instantiated from a prefab and
 * configured from inspector values. Awake spawns the child at local z -2 and pushes width, offset,
 * colours and lifetime into it. Start finds the PooledObject and starts playing. Stop halts both
 * particle systems and records the time. FixedUpdate then returns the object to its pool once more
 * than one second has passed, leaving existing particles time to finish.
 */
using UnityEngine;

using Passage.Assets.Scripts.ObjectPooling;

namespace Passage.Assets.Scripts.PassageBoard.Fx
{
    public class ObjectInFireConfiguredFxBehavior : MonoBehaviour
    {
        /// <summary>
        /// Seconds between Stop and the return to the pool.
        /// </summary>
        private const float TimeToReturnToPoolAfterStop = 1f;

        public float Width = 0.32f;
        public float FireLifetimeMin = 0.7f;
        public float FireLifetimeMax = 1.3f;

        public Color FireColorMin;
        public Color FireColorMax;
        public Color SmokeColor;

        public float OffsetY;

        public ObjectInFireFxBehavior ObjectInFireFxPrefab;

        private ObjectInFireFxBehavior _objectInFireFx;
        private PooledObject _pooledObject;
        private float _stopTimestamp;
        private bool _stopRequested;

        private void Awake()
        {
            _objectInFireFx = Instantiate(ObjectInFireFxPrefab);

            Transform objectInFireTransform = _objectInFireFx.transform;
            objectInFireTransform.SetParent(transform);
            objectInFireTransform.localPosition = new Vector3(0, 0, -2f);

            _objectInFireFx.SetFireColorRandomizationRange(FireColorMin, FireColorMax);
            _objectInFireFx.SetSmokeColor(SmokeColor);
            _objectInFireFx.SetWidth(Width);
            _objectInFireFx.SetOffsetY(OffsetY);
            _objectInFireFx.SetFireLifetime(FireLifetimeMin, FireLifetimeMax);
        }

        private void Start()
        {
            _pooledObject = GetComponent<PooledObject>();
            Play();
        }

        private void FixedUpdate()
        {
            if (_stopRequested && (Time.time - _stopTimestamp > TimeToReturnToPoolAfterStop))
            {
                _pooledObject.ReturnToPool();
            }
        }

        /// <summary>
        /// Clears a pending stop, so Play after Stop keeps the object out of the pool.
        /// </summary>
        public void Play()
        {
            _stopRequested = false;
            _objectInFireFx.Play();
        }

        public void Stop()
        {
            _stopRequested = true;
            _stopTimestamp = Time.time;
            _objectInFireFx.Stop();
        }
    }
}
