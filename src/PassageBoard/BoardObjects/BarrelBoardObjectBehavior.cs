/*
 * Drives a pushable wooden barrel that reacts to objects touching its trigger. On a qualifying
 * contact it either ignites and explodes after a delay, explodes after a short delay when crushed,
 * or plays a drop-into-hole animation. Contacts come from a trigger handler component that is
 * added in Awake and evaluated every 0.04 s. Each contact is classified through its resolved
 * grouping properties and detector helpers. Timed steps are registered on the shared SyncUpdater,
 * and the blast itself is delegated to a child BarrelBoardObjectExplosionBehavior. Guard flags
 * keep each phase from running twice when timelines overlap, and the barrel destroys itself after
 * its post-explosion lifetime.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using System;

    using UnityEngine;

    using Passage.Assets.Scripts.ObjectPooling;
    using Passage.Assets.Scripts.PassageBoard.BoardObjects.Barrel;
    using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
    using Passage.Assets.Scripts.PassageBoard.Fx;
    using Passage.Assets.Scripts.PassageBoard.Readiness;
    using Passage.Assets.Scripts.PassageBoard.SyncUpdating;

    using BoardObjectsGroupingProperties;
    using BoardObjects.ReactionDetectors;

    public class BarrelBoardObjectBehavior : BoardObjectBehavior<UpgradableBoardObjectDescriptor>, IUpgradableObject
    {
        /// <summary>
        /// Evaluation interval handed to the trigger handler component, so contacts are processed
        /// at this rate rather than on every frame.
        /// </summary>
        private const float InternalUpdateDeltaTime = 0.04f;

        /// <summary>
        /// Timeline in seconds, counted from the contact. Via ignition, the explosion starts at 2,
        /// ends at 2 + 0.2 = 2.2, and the object is destroyed at 2 + 0.2 + 5.5 = 7.7. Via crushing,
        /// the explosion ends at 0.2 and destruction comes at 0.2 + 5.5 = 5.7.
        /// </summary>
        private const float IgnitionTime = 2f;
        private const float ExplosionTime = 0.2f;
        private const float LifeAfterExplosionTime = 5.5f;

        public SpriteRenderer MainSprite;

        private PushableBoardObjectBehavior _pushableBoardObjectBehavior;

        private BarrelBoardObjectAudioBehavior _barrelBoardObjectAudioBehavior;

        private BarrelBoardObjectExplosionBehavior _barrelBoardObjectExplosionBehavior;

        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;

        private const string IgniteParameterName = "Ignite";
        private const string ExplodeParameterName = "Explode";
        private Animator _animator;

        /// <summary>
        /// Each flag is set once its path has been scheduled, so repeated contacts cannot schedule
        /// that path again. Ignition does not set the explosion flag, so a burning barrel can still
        /// be crushed into an earlier explosion.
        /// </summary>
        private bool _ignitionInitiated;
        private bool _explosionInitiated;

        private ObjectInFireConfiguredFxBehavior _fireFx;

        /// <summary>
        /// These flags make BeginExplosion and EndExplosion run at most once, because the ignition
        /// timeline and a later crush timeline can both schedule them.
        /// </summary>
        private bool _beginExplosionCalled;
        private bool _endExplosionCalled;

        public BarrelBoardObjectBehavior()
        {
            
        }

        public override void InitializeAfterInstantiate(UpgradableBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);

            // The base call has already applied facing, approval and free flags; here the upgrade
            // identity is copied, and Level later sets the explosion's damage.
            Guid = initializationData.Guid;
            Level = initializationData.Level;
        }

        protected override void Awake()
        {
            base.Awake();

            // Contacts are ignored when they come from the probe layer, are not typed board
            // objects, or are walls. Added and updated events both lead to the same reaction, so
            // an object already inside the trigger is evaluated again when it changes.
            var triggeredGameObjectHandler = TriggeredGameObjectHandlerFactory.Create(false, tgo => tgo.GameObject.layer != Layers.Probe &&
                                                                                                   tgo.AsTypedBoardObject() != null &&
                                                                                                   tgo.AsTypedBoardObject().TypeId != BoardObjectTypeId.Wall);
            triggeredGameObjectHandler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectUpdated += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, InternalUpdateDeltaTime);

            _animator = GetComponent<Animator>();

            // Grouping properties are built in Awake so they exist before other objects resolve
            // this barrel.
            InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();

            // Start requires the pushable component, the audio component, and a child explosion
            // component, which may be inactive because of the true argument. If any is missing, a
            // null reference occurs here or when the barrel explodes.
            _pushableBoardObjectBehavior = GetComponent<PushableBoardObjectBehavior>();
            _pushableBoardObjectBehavior.Slide = false;

            _pushableBoardObjectBehavior.PushingTryFunctionTime = 0.261f;
            _pushableBoardObjectBehavior.PushingFunctionTime = 0.321f;
            _pushableBoardObjectBehavior.PushingAnimationSpeedLevel = 1;

            _barrelBoardObjectAudioBehavior = GetComponent<BarrelBoardObjectAudioBehavior>();

            _barrelBoardObjectExplosionBehavior = GetComponentInChildren<BarrelBoardObjectExplosionBehavior>(true);
            // This back-reference is what the explosion reads Level from when it builds its damage
            // property.
            _barrelBoardObjectExplosionBehavior.UpgradableBarrelObject = this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // A fire effect that is still attached is stopped when the barrel is destroyed.
            if (_fireFx != null)
            {
                _fireFx.Stop();
            }
        }

        private void _triggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender, EventArgs<ITriggeredGameObject> e)
        {
            ReactToCollision(e.Data);
        }

        private void ReactToCollision(ITriggeredGameObject triggeredGameObject)
        {
            // The order of the checks decides the reaction. Ignition is tested only until it has
            // been initiated. A crush can still follow, and drop-into-hole applies only when
            // neither of the others does. Example: fire touches the barrel at t=0 and a crusher
            // touches it at t=1. The crush schedules BeginExplosion at 1.2, before the 2.0 from
            // ignition, and the guard flags turn the later calls into no-ops.
            var groupingProperties = GroupingPropertiesResolver.Instance.Resolve(triggeredGameObject);

            if (!_ignitionInitiated && NeedsToIgnite(groupingProperties, triggeredGameObject.OnTriggerPosition))
            {
                _ignitionInitiated = true;

                var ignitionUpdatable = new OneTimeSyncUpdatable
                    (
                        "Barrel-Ignite->BeginExplosion",
                        Ignite,
                        BeginExplosion
                    );
                // The three registrations all start at the same contact, so their durations add
                // up: the explosion end uses IgnitionTime + ExplosionTime, and the final step uses
                // all three times.
                SyncUpdater.Register(ignitionUpdatable, IgnitionTime);

                var endExplosionUpdatable = new OneTimeSyncUpdatable
                    (
                        "Barrel-null->EndExplosion",
                        null,
                        EndExplosion
                    );
                SyncUpdater.Register(endExplosionUpdatable, IgnitionTime + ExplosionTime);

                var endExplosionSecondStageUpdatable = new OneTimeSyncUpdatable
                    (
                        "Barrel-null->EndLifeAfterExplosion",
                        null,
                        EndLifeAfterExplosion
                    );
                SyncUpdater.Register(endExplosionSecondStageUpdatable, IgnitionTime + ExplosionTime + LifeAfterExplosionTime);
            }
            else if (!_explosionInitiated && NeedsToExplode(groupingProperties))
            {
                _explosionInitiated = true;

                var explosionUpdatable = new OneTimeSyncUpdatable
                    (
                        "Barrel-BeginExplosion->EndExplosion",
                        BeginExplosion,
                        EndExplosion
                    );
                SyncUpdater.Register(explosionUpdatable, ExplosionTime);

                var endExplosionSecondStageUpdatable = new OneTimeSyncUpdatable
                    (
                        "Barrel-null->EndLifeAfterExplosion",
                        null,
                        EndLifeAfterExplosion
                    );
                SyncUpdater.Register(endExplosionSecondStageUpdatable, ExplosionTime + LifeAfterExplosionTime);
            }
            else if (NeedsToDropIntoHole(groupingProperties))
            {
                // This branch is not guarded by a flag, so the animator trigger is set again on
                // each qualifying contact.
                _animator.SetTrigger("DropIntoHole");
            }
        }

        private bool NeedsToIgnite(IGroupingProperties groupingProperties, Vector2 triggeredGameObjectPosition)
        {
            // The detector receives the barrel's position, the contact position, and whether the
            // barrel already sits in a hole.
            return WoodenSolidIgnitionDetector.NeedsToIgnite
                (
                    gameObject,
                    Position,
                    _pushableBoardObjectBehavior.IsDroppedIntoHole,
                    groupingProperties,
                    triggeredGameObjectPosition
                );
        }

        private bool NeedsToExplode(IGroupingProperties groupingProperties)
        {
            return WoodenSolidCrushDetector.NeedsToCrush
                (
                    gameObject,
                    _pushableBoardObjectBehavior.IsDroppedIntoHole,
                    groupingProperties
                );
        }

        private bool NeedsToDropIntoHole(IGroupingProperties groupingProperties)
        {
            return GroundMovingSolidDropIntoHoleDetector.NeedsToDropIntoHole(gameObject, groupingProperties);
        }

        private void InitializeGroupingProperties()
        {
            // These four properties let other objects' detectors treat the barrel as solid,
            // movable, pushable and wooden; BeginExplosion removes all of them.
            GroupingProperties = new GroupingProperties();

            GroupingProperties.Add(new SolidGroupingProperty());
            GroupingProperties.Add(new MovableGroupingProperty { MovingBoardObjectBehavior = GetComponent<MovingBoardObjectBehavior>() });
            GroupingProperties.Add(new PushableGroupingProperty(GetComponent<PushableBoardObjectBehavior>()));
            GroupingProperties.Add(new MaterialGroupingProperty(() => MaterialType.Wood));
        }

        private void Ignite()
        {
            if (_animator != null)
            {
                _animator.SetTrigger(IgniteParameterName);
            }

            // The fire effect is skipped once a crush explosion has been initiated, or when no
            // pool feed or fire prefab is configured. It is parented at the local origin so it
            // follows the barrel while pushed.
            if (!_explosionInitiated && PoolFeedBehavior.Current != null && PoolFeedBehavior.Current.BarrelInFireFxPrefab != null)
            {
                _fireFx = Pools.Instance.Get(PoolFeedBehavior.Current.BarrelInFireFxPrefab)
                    .Retrieve<ObjectInFireConfiguredFxBehavior>(go =>
                    {
                        Transform fireFxTransform = go.transform;

                        fireFxTransform.SetParent(Transform, false);
                        fireFxTransform.localPosition = Vector3.zero;
                    });
            }
        }

        private void BeginExplosion()
        {
            if (_beginExplosionCalled)
            {
                return;
            }
            _beginExplosionCalled = true;

            // The steps run in order: shockwave, animation, sound, blast collider, stopping the
            // fire, and the life-ended notice. Last, the grouping properties are stripped so that
            // the remains no longer count as solid, pushable or wooden. The GameObject itself
            // lives on until EndLifeAfterExplosion.
            ShockwaveEventAggregator.RaiseShockwaveEmitted(Shockwave.Explosion.At(Position));

            if (_animator != null)
            {
                _animator.SetTrigger(ExplodeParameterName);
            }

            _barrelBoardObjectAudioBehavior.Explode();

            // A barrel in a hole gets the upward explosion variant and a resized blast collider.
            _barrelBoardObjectExplosionBehavior.ActivateExplosion(_pushableBoardObjectBehavior.IsDroppedIntoHole);

            if (_fireFx != null)
            {
                _fireFx.Stop();
            }

            GameObjectsLifeCycleEventAggregator.NotifyLifeEnded(gameObject, LifeEndedReason.Destroyed, "Barrel exploded.");

            GroupingProperties.Remove<SolidGroupingProperty>();
            GroupingProperties.Remove<MovableGroupingProperty>();
            GroupingProperties.Remove<PushableGroupingProperty>();
            GroupingProperties.Remove<MaterialGroupingProperty>();
        }

        private void EndExplosion()
        {
            if (_endExplosionCalled)
            {
                return;
            }
            _endExplosionCalled = true;

            _barrelBoardObjectExplosionBehavior.DeactivateExplosion();

            // Debris is left only on the floor; a barrel that dropped into a hole leaves none.
            if (!_pushableBoardObjectBehavior.IsDroppedIntoHole)
            {
                DebrisBehavior.Put(PoolFeedBehavior.Current.DebrisPrefab, Transform, TypeId);
            }
        }

        private void EndLifeAfterExplosion()
        {
            // When both timelines ran, the later destruction step finds the request already made
            // and does nothing.
            if (DestroyRequested)
            {
                return;
            }

            DestroyMe();
        }

        public override string Name
        {
            get { return "barrel"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Barrel; }
        }

        protected override SpriteRenderer FindMainSpriteRenderer()
        {
            return MainSprite;
        }

        /// <summary>
        /// Guid and Level are set from the descriptor in InitializeAfterInstantiate.
        /// </summary>
        public string Guid
        {
            get;
            set;
        }

        public int Level
        {
            get;
            set;
        }
    }
}
