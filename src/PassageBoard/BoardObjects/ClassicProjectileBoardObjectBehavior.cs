/*
 * Drives a pooled projectile: Awake attaches a trail effect and a trigger handler that ignores the
 * object which fired it, and Start resets the effect and launches the body. A qualifying hit is a
 * solid, wall or player that is neither a door nor a pushable reporting InHole. Such a hit spawns
 * a hit effect, emits a shockwave and plays a material sound. Cannon balls and bullets stop on
 * every qualifying hit, while other subtypes stop unless the target is wood. A stopped projectile
 * goes back to its pool after 1.5 seconds.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using System;
    using System.Collections;
    using Passage.Assets.Scripts.ObjectPooling;
    using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;
    using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
    using UnityEngine;

    public abstract class ClassicProjectileBoardObjectBehavior : MonoBehaviour, ITypedBoardObject, IGroupingPropertiesOwner
    {
        /// <summary>
        /// Raises the trail and the hit effect 0.4 units above the projectile's pivot.
        /// </summary>
        private static Vector3 ProjectileFxPositionOffset = new Vector3(0, 0.4f, 0);

        public AudioClip hitMetalAudioClip;
        public AudioClip hitRockAudioClip;
        public AudioClip hitWoodAudioClip;

        const float BallSpeed = 7.68f; //0.12f * 64

        public GameObject ProjectileFxPrefab;
        GameObject _projectileFxInstance;
        ProjectileFxBehavior _projectileFxBehavior;

        public GameObject ProjectileHitFxPrefab;

        /// <summary>
        /// Kept out of the trigger filter so a projectile never reacts to its own producer, and
        /// read for the producer's upgrade level.
        /// </summary>
        public GameObject ProjectileProducer { get; set; }
        public IFacingDirection FacingDirection { get; set; }

        Rigidbody2D _rigidbody2D;
        Collider2D _collider2D;
        TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
        PooledObject _pooledObject;
        AudioSource _audioSource;

        private void Awake()
        {
            _projectileFxInstance = Instantiate(ProjectileFxPrefab);
            _projectileFxInstance.transform.SetParent(transform);
            _projectileFxInstance.transform.localPosition = ProjectileFxPositionOffset;

            // The lambda reads ProjectileProducer each time it filters, so a producer set after
            // Awake still counts.
            var handler = TriggeredGameObjectHandlerFactory
                .Create(true,
                    (tgo) => tgo.AsTypedBoardObject() != null && tgo.GameObject != this.ProjectileProducer);
            handler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAdded;

            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(handler);

            _rigidbody2D = this.GetComponent<Rigidbody2D>();
            _collider2D = this.GetComponent<Collider2D>();

            _audioSource = this.GetComponent<AudioSource>();
        }

        private void Start()
        {
            if (_pooledObject == null)
                _pooledObject = this.GetComponent<PooledObject>();

            if (_projectileFxBehavior == null)
                _projectileFxBehavior = _projectileFxInstance.gameObject.GetComponent<ProjectileFxBehavior>();

            _projectileFxBehavior.Reset();

            // Velocity is FacingDirection.Value scaled by BallSpeed, so a facing value of (1, 0)
            // gives (7.68, 0); re-enabling the collider undoes the disable applied when a hit
            // stops the projectile.
            _rigidbody2D.velocity = this.FacingDirection.Value* BallSpeed;
            _collider2D.enabled = true;

            // Rebuilt on every Start so the damage level follows the current producer.
            this.InitializeGroupingProperties();
        }

        public abstract BoardObjectTypeId TypeId { get; }

        public IGroupingProperties GroupingProperties { get; private set; }

        /// <summary>
        /// Clears the handler's tracked objects before returning, so the next use starts with no
        /// entries from this flight.
        /// </summary>
        protected void ReturnMeToThePool()
        {
            _triggeredGameObjectHandlerBehavior.RemoveAllTriggeredGameObjects();
            _pooledObject.ReturnToPool();
        }

        private void _triggeredGameObjectHandler_GameObjectAdded(object sender, EventArgs<ITriggeredGameObject> e)
        {
            IGroupingProperties properties = GroupingPropertiesResolver.Instance.Resolve(e.Data);

            if (properties.Has<BoardObjectsGroupingProperties.SolidGroupingProperty>()
                || properties.Has<BoardObjectsGroupingProperties.WallGroupingProperty>()
                || properties.Has<BoardObjectsGroupingProperties.PlayerGroupingProperty>())
            {
                if (!properties.Has<BoardObjectsGroupingProperties.DoorGroupingProperty>())
                {
                    if (!properties.Has<BoardObjectsGroupingProperties.PushableGroupingProperty>(pgp => pgp.InHole))
                    {
                        // Placed at the raised effect position and moved 0.1 units back along the
                        // travel direction; while moving right it lands at position + (-0.1, 0.4).
                        Pools.Instance.Get(ProjectileHitFxPrefab).Retrieve(this.transform.position + ProjectileFxPositionOffset -  (Vector3)this._rigidbody2D.velocity.normalized * 0.1f);

                        ShockwaveEventAggregator.RaiseShockwaveEmitted(Shockwave.ClassicProjectileHit.At(this.transform.position));

                        PlaySoundEffect(properties);

                        // Any other subtype stops only on a target with no material or a non-wood
                        // material, so it keeps flying through wood.
                        if (TypeId == BoardObjectTypeId.CannonBall || TypeId == BoardObjectTypeId.Bullet ||
                            (properties.Has<BoardObjectsGroupingProperties.MaterialGroupingProperty>(o => o.Type != BoardObjectsGroupingProperties.MaterialType.Wood) || !properties.Has<BoardObjectsGroupingProperties.MaterialGroupingProperty>()))
                        {
                            // Zeroing the velocity and disabling the collider freeze the
                            // projectile and block further hits while the splash and trail finish.
                            _rigidbody2D.velocity = Vector2.zero;
                            _collider2D.enabled = false;

                            _projectileFxBehavior.Splash();

                            this.StartCoroutine(WaitUntilTrailEndsCoroutine());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the clip from the target's material; any other material, or none, stays silent.
        /// </summary>
        void PlaySoundEffect(IGroupingProperties gProperties)
        {
            if (gProperties.Has<BoardObjectsGroupingProperties.MaterialGroupingProperty>(o => o.Type == BoardObjectsGroupingProperties.MaterialType.Rock))
            {
                _audioSource.PlayOneShot(hitRockAudioClip);
            } else if (gProperties.Has<BoardObjectsGroupingProperties.MaterialGroupingProperty>(o => o.Type == BoardObjectsGroupingProperties.MaterialType.Wood))
            {
                _audioSource.PlayOneShot(hitWoodAudioClip);
            } else if (gProperties.Has<BoardObjectsGroupingProperties.MaterialGroupingProperty>(o => o.Type == BoardObjectsGroupingProperties.MaterialType.Metal))
            {
                _audioSource.PlayOneShot(hitMetalAudioClip);
            }
        }

        private IEnumerator WaitUntilTrailEndsCoroutine()
        {
            yield return new WaitForSeconds(1.5f);

            ReturnMeToThePool();
        }

        #region GroupingProperties methods

        public void InitializeGroupingProperties()
        {
            this.GroupingProperties = new GroupingProperties();

            // The producer is read through a lambda, so the property reports whatever
            // ProjectileProducer holds when queried.
            this.GroupingProperties.Add(new BoardObjectsGroupingProperties.ClassicProjectileGroupingProperty(() => ProjectileProducer));

            // TypeId decides the role: cannon balls ignite wood and bullets crush it.
            this.GroupingProperties.Add(new BoardObjectsGroupingProperties.WoodIgniterGroupingProperty(() => TypeId == BoardObjectTypeId.CannonBall));
            this.GroupingProperties.Add(new BoardObjectsGroupingProperties.WoodCrusherGroupingProperty(() => TypeId == BoardObjectTypeId.Bullet));


            // Damage is added only when the producer exists and has an IUpgradableObject
            // component, taking that component's Level.
            if (this.ProjectileProducer != null)
            {
                var owner = this.ProjectileProducer.GetComponent<IUpgradableObject>();

                if (owner != null)
                {
                    this.GroupingProperties.Add(new BoardObjectsGroupingProperties.DeathDamageProviderGroupingProperty(owner.Level));
                }
            }
        }

        public void ClearGroupingProperties()
        {
            this.GroupingProperties = null;
        }

        #endregion
    }
}
