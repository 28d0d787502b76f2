/*
 * Keeps a pooled particle trail following this object. Start takes an instance from the pool
 * registered for TrailPrefab. Update copies this transform's position plus TrailPositionOffset
 * onto the trail each frame, and OnDestroy hands the trail back to the pool. If no pool exists for
 * the prefab, no trail is taken.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Create a particle trail.
    /// </summary>
    public class ParticleTrailHandleBehavior : MonoBehaviour
    {
        #region Property Members

        public GameObject TrailInstance
        {
            get { return _trailInstance; }
        }
        
        public Vector3 TrailPositionOffset;
        public GameObject TrailPrefab;

        #endregion

        #region Data Members

        private GameObject _trailInstance;
        private Transform _trailInstanceTransform;
        private ParticleSystem _trailInstanceParticleSystem;

        private Transform _transform;

        #endregion
        
        #region Unity Messages

        private void Start()
        {
            _transform = transform;

            ObjectPooling.Pool trailPool = ObjectPooling.Pools.Instance.Get(TrailPrefab);
            if (trailPool == null)
            {
                return;
            }
            _trailInstance = ObjectPooling.Pools.Instance.Get(TrailPrefab).Retrieve(Vector3.zero);
            _trailInstanceTransform = _trailInstance.transform;
            _trailInstanceParticleSystem = _trailInstance.GetComponent<ParticleSystem>();
        }

        private void Update()
        {
            if (_trailInstanceTransform == null && _transform != null)
            {
                return;
            }
            _trailInstanceTransform.position = _transform.position + TrailPositionOffset;
        }

        private void OnDestroy()
        {
            if (_trailInstance == null)
            {
                return;
            }

            // Runs only when Start obtained an instance, and the trail object must carry a
            // PooledObject component.
            _trailInstance.GetComponent<ObjectPooling.PooledObject>().ReturnToPool();
        }

        #endregion

        #region Public APIs

        public void StopEmit()
        {
            // The particle system is null before Start succeeds or when no pool exists, and then
            // the call does nothing.
            if (_trailInstanceParticleSystem != null)
            {
                _trailInstanceParticleSystem.Stop();
            }
        }

        #endregion
    }
}
