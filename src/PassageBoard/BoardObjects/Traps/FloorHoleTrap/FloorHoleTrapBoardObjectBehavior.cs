/*
 * Makes a tile that opens into a hole when a non-hovering creature, the player or a pushable
 * object arrives, or an active explosion projectile is reported, and then acts as a trap. A
 * TriggeredGameObjectHandler on an added component reports objects added, updated or removed, with
 * non-board objects and walls filtered out. Each activation schedules a one-time sync update built
 * from OnActivating and OnActivated, and only OnActivated marks the hole open. A pushable object
 * lying in the open hole blocks it until that same object is removed, which turns the trap
 * property off for everyone else. A periodic SyncUpdate sometimes spawns a bat cloud when the
 * player is near an open, unblocked hole.
 */
using System;
using Passage.Assets.Scripts.ObjectPooling;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using Passage.Assets.Scripts.Mathematics;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Traps.FloorHoleTrap
{
    public abstract class FloorHoleTrapBoardObjectBehavior<TDescriptor> : BoardObjectBehavior<TDescriptor>, IUpgradableObject, ISyncUpdatable
        where TDescriptor : UpgradableBoardObjectDescriptor
    {
        /// <summary>
        /// Interval in seconds for both this object's SyncUpdate and the triggered-object handler.
        /// </summary>
        private const float InternalUpdateDeltaTime = 0.1f;
        /// <summary>
        /// Registration interval of each one-time activation update.
        /// </summary>
        private const float CollapsingToKillTime = 0.85f;

        // Unity components
        private Animator _animator;
        private SpriteRenderer _spriteRenderer;
        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
        public GameObject BatCloudFxPrefab;
        private GameObject _batCloudFx;
        private float _lastBatCloudFxTimeStamp;

        /// <summary>
        /// When true, Start fires the immediate collapse trigger and marks the hole open with no
        /// activation.
        /// </summary>
        protected abstract bool CollapsedByDeafult { get; }
        
        /// <summary>
        /// The first pushable reported lying in the open hole; removal compares against it.
        /// </summary>
        private ITriggeredGameObject BlockingObject { get; set; }

        private bool IsCollapsed { get; set; }

        private bool IsBlocked { get; set; }

        public override void InitializeAfterInstantiate(TDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);
            Guid = initializationData.Guid;
            Level = initializationData.Level;
        }
        
        protected override void Start()
        {
            base.Start();
            _animator = GetComponent<Animator>();

            IsCollapsed = false;
            if (CollapsedByDeafult)
            {
                _animator.SetTrigger(FloorHoleTrapAnimatorNames.CollapseImmediateTrigger);
                IsCollapsed = true;
            }

            InitializeGroupingProperties();
            InitializeTriggeredGameObjectHandlerBehavior();
            // Registered last, so SyncUpdate cannot run before the animator, grouping properties
            // and handler exist.
            SyncUpdater.Register(this, InternalUpdateDeltaTime);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SyncUpdater.Unregister(this);

            // Only the last spawned bat cloud is tracked, and it goes back to the pool only while
            // still active.
            if (_batCloudFx != null && _batCloudFx.activeSelf)
            {
                _batCloudFx.GetComponent<PooledObject>().ReturnToPool();
            }
        }

        private void _triggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender, EventArgs<ITriggeredGameObject> e)
        {
            bool activateByExplostion;
            var gProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);

            // Each matching report registers a fresh update; since IsCollapsed is set only in
            // OnActivated, arrivals before then, and each report of an active explosion, schedule
            // further activations.
            if (NeedsToActivate(gProperties, e.Data.LifeState, out activateByExplostion))
            {
                var oneTimeSyncUpdatable = new OneTimeSyncUpdatable("FloorHole-Activating-Activated",
                    OnActivating, () => OnActivated(activateByExplostion));
                SyncUpdater.Register(oneTimeSyncUpdatable, CollapsingToKillTime);
            }

            // Checked for the same report after activation; blocking needs the hole already open.
            if (NeedsToBeBlocked(gProperties, e.Data.LifeState))
            {
                IsBlocked = true;
                BlockingObject = e.Data;
            }
        }

        private void _triggeredGameObjectHandler_GameObjectRemoved(object sender, EventArgs<ITriggeredGameObject> e)
        {
            // Reference comparison, so only the object that blocked the hole can unblock it.
            if (IsBlocked && ReferenceEquals(e.Data, BlockingObject))
            {
                IsBlocked = false;
                BlockingObject = null;
            }
        }

        protected virtual void OnActivating()
        {
            if (_animator != null)
            {
                _animator.SetTrigger(FloorHoleTrapAnimatorNames.CollapseTrigger);
            }
            
            // The shockwave is raised even if no Animator was found.
            ShockwaveEventAggregator.RaiseShockwaveEmitted(Shockwave.FloorTrapCollapse.At(Transform.position));
        }

        protected virtual void OnActivated(bool byExplosion)
        {
            IsCollapsed = true;
            RandomizeBatCloudFxFromCollapsingHole(byExplosion);
        }
        
        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
            RandomizeBatCloudFxFromCollapsedHole();
        }

        private void RandomizeBatCloudFxFromCollapsingHole(bool collapsingByExplosion)
        {
            // A hole opened by an explosion spawns no bats; otherwise there is a 25% chance, and
            // this spawn leaves the 10-second timestamp untouched.
            if (collapsingByExplosion)
            {
                return;
            }

            if (Math1D.TrueWithProbability(0.25f))
            {
                MakeBatCloudFx();
            }
        }

        private void RandomizeBatCloudFxFromCollapsedHole()
        {
            if (!IsCollapsed || IsBlocked)
            {
                return;
            }

            // At most one roll per 10 seconds; the timestamp starts at 0, so nothing spawns before
            // Time.time reaches 10.
            if (Time.time - _lastBatCloudFxTimeStamp < 10f)
            {
                return;
            }

            // A player 2.5 away gives 6.25 and gets a roll, one 2.6 away gives 6.76 and does not;
            // the timestamp is set before the 25% roll, so a failed roll still waits 10 seconds.
            if ((PlayerBoardObjectBehavior.Current.Position - Position).sqrMagnitude < 6.5536f) // 6.5536 = 2.56^2
            {
                _lastBatCloudFxTimeStamp = Time.time;
                if (Math1D.TrueWithProbability(0.25f))
                {
                    MakeBatCloudFx();
                }
            }
        }

        private void MakeBatCloudFx()
        {
            // Overwrites _batCloudFx, so an earlier cloud stops being tracked.
            _batCloudFx = Pools.Instance.Get(BatCloudFxPrefab).Retrieve(fx =>
            {
                fx.transform.position = new Vector3(transform.position.x, transform.position.y, -1);
            });
        }

        public string Guid { get; set; }

        public int Level { get; set; }

        private bool NeedsToActivate(IGroupingProperties gProperties, TriggeredGameObjectLifeState triggeredGameObjectLifeState, out bool byExplosion)
        {
            // Contact activation needs a closed hole, a newly added object, and a non-hovering
            // creature, the player or a pushable.
            if (!IsCollapsed && triggeredGameObjectLifeState == TriggeredGameObjectLifeState.Added
                && (gProperties.Has<CreatureGroupingProperty>(cgp => !cgp.IsHovering) || gProperties.Has<PlayerGroupingProperty>()
                                                                                       || gProperties.Has<PushableGroupingProperty>()))
            {
                byExplosion = false;
                return true;
            }

            // An active explosion projectile activates regardless of IsCollapsed or life state,
            // and sets byExplosion so no bat cloud follows.
            if (gProperties.Has<ExplosionProjectileGroupingProperty>(epgp => epgp.IsActive))
            {
                byExplosion = true;
                return true;
            }

            byExplosion = false;
            return false;
        }

        private bool NeedsToBeBlocked(IGroupingProperties gProperties, TriggeredGameObjectLifeState triggeredGameObjectLifeState)
        {
            // Only an Updated report of a pushable flagged InHole blocks, and once blocked, later
            // candidates are ignored.
            return IsCollapsed && !IsBlocked && triggeredGameObjectLifeState == TriggeredGameObjectLifeState.Updated
                   && gProperties.Has<PushableGroupingProperty>(pgp => pgp.InHole);
        }

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new TrapGroupingProperty(() => IsCollapsed && !IsBlocked));
            // A blocked hole still counts as a hole for its blocking object, but not for others.
            GroupingProperties.Add(new FloorHoleGroupingProperty(go => IsCollapsed && (!IsBlocked || BlockingObject.GameObject == go)));
            GroupingProperties.Add(new DeathTypeProviderGroupingProperty(DeathType.DropIntoHole));
            // Level is passed by value, so later changes to Level do not reach this property.
            GroupingProperties.Add(new DeathDamageProviderGroupingProperty(Level));
        }

        private void InitializeTriggeredGameObjectHandlerBehavior()
        {
            var triggeredGameObjectHandler = new TriggeredGameObjectHandler(false,
                tgo => tgo.AsTypedBoardObject() != null && tgo.AsTypedBoardObject().TypeId != BoardObjectTypeId.Wall);

            triggeredGameObjectHandler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectUpdated += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectRemoved += _triggeredGameObjectHandler_GameObjectRemoved;

            // The added component drives the handler at the same 0.1-second interval.
            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, InternalUpdateDeltaTime);
        }
    }
}
