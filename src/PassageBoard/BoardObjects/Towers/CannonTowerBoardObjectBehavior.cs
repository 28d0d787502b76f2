/*
 * Runs a rotating cannon tower on the board. On each sync tick it fires one fireball along every
 * currently active base direction, then turns one step after a short delay. SyncUpdater schedules
 * these volleys with the configured interval and first delay; the tower registers in Start and
 * unregisters in OnDestroy. Nearby objects carrying an active explosion are forwarded to a
 * TowerLifeManager, and a RotatingTowerAnimator keeps the sprite matched to FacingDirection.
 * Settings that were never assigned fall back to fixed defaults.
 */
using System;

using Passage.Assets.Scripts.ObjectPooling;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using Passage.Assets.Scripts.PassageBoard.Readiness;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    public class CannonTowerBoardObjectBehavior : BoardObjectBehavior<CannonTowerBoardObjectDescriptor>, IUpgradableObject, ISyncUpdatable, ITowerLifeManagable, ICollapsibleTower, ICommonTowerObject
    {
        #region Constants
        /// <summary>
        /// Passed to the triggered-object handler's Setup together with the handler.
        /// </summary>
        private const float CollisionDetectionDeltaTime = 0.06f;
        /// <summary>
        /// A turn requested by SyncUpdate runs on the first frame more than this many seconds
        /// later.
        /// </summary>
        private const float DelayedTurnDelayTime = 0.25f;
        /// <summary>
        /// Fireballs spawn this far from the tower's position along their direction.
        /// </summary>
        private const float FireballDisplacement = 0.2f;
        #endregion

        #region Unity Editor Fields
        public AudioClip CannonballProjectileAudioClip;
        #endregion

        #region Fields
        /// <summary>
        /// These are nullable so an unset value can be told apart and replaced by the property
        /// defaults below.
        /// </summary>
        private float? _firstShootDelay;
        private float? _shootIntervalTime;
        private int? _rotationDirection;
        private RotatingTowerFireDirectionMode? _fireDirectionMode;

        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
        private RotatingTowerAnimator _rotatingTowerAnimator;
        private RotatingTowerFireDirections _fireDirections;
        private AudioSource _audioSource;
        private TowerLifeManager _towerLifeManager;
        private UpgradeAuraFxBehavior _upgradeAuraFxBehavior;
        
        /// <summary>
        /// Set by SyncUpdate and cleared by Update once the turn is done.
        /// </summary>
        private bool _delayedTurnRequested;
        private float _delayedTurnRequestTimeStamp;

        /// <summary>
        /// Cached tower name, rebuilt whenever FireDirectionMode is assigned.
        /// </summary>
        private string _name;
        #endregion

        #region Properties
        public float FirstShootDelay
        {
            get
            {
                return _firstShootDelay ?? 0;   // Backward capability.
            }
            set
            {
                _firstShootDelay = value;
            }
        }

        public float ShootInactivityTime
        {
            get
            {
                return _shootIntervalTime ?? 1; // Backward capability.
            }
            set
            {
                _shootIntervalTime = value;
            }
        }

        public int RotationDirection
        {
            get
            {
                // A value of 0 disables turning in Turn; any other value is the per-volley step
                // handed to the animator.
                return _rotationDirection ?? -1;  // Backward capability.
            }
            set
            {
                _rotationDirection = value;
            }
        }

        public RotatingTowerFireDirectionMode FireDirectionMode
        {
            get
            {
                return _fireDirectionMode ?? RotatingTowerFireDirectionMode.Oposite;  // Backward capability.
            }
            set
            {
                // Only the name is refreshed here; the fire directions and the animator read this
                // mode once, in Start.
                _fireDirectionMode = value;

                SetObjectName();
            }
        }
        #endregion

        #region MonoBehaviors Events
        protected override void Awake()
        {
            base.Awake();

            // Gives Name a value before any descriptor is applied, using the default Oposite mode
            // unless a mode is already set.
            SetObjectName();

            _audioSource = GetComponent<AudioSource>();

            // The life manager receives the in-fire effect prefab from the current pool feed.
            _towerLifeManager = new TowerLifeManager(this, PoolFeedBehavior.Current.CannonTowerInFireFxPrefab);

            InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();

            InitializeTriggeredGameObjectHandlerBehavior();
            InitializeRotatingTowerAnimator();
            InitializeFireDirections();

            RefreshUpgradeAuraFx();

            // Uses the interval and first delay as they are when Start runs. Note that the
            // interval is passed before the delay.
            SyncUpdater.Register(this, ShootInactivityTime, FirstShootDelay);
        }

        private void Update()
        {
            // Example: if SyncUpdate runs at Time.time 10.0, the turn happens on the first frame
            // where Time.time exceeds 10.25. A volley therefore always leaves before the tower
            // rotates.
            if(_delayedTurnRequested && _delayedTurnRequestTimeStamp + DelayedTurnDelayTime < Time.time)
            {
                Turn();

                _delayedTurnRequested = false;
            }

            _rotatingTowerAnimator.Update();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            SyncUpdater.Unregister(this);
        }
        #endregion

        #region Event Handlers

        private void TriggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender, EventArgs<ITriggeredGameObject> e)
        {
            // The filter already lets only explosion carriers through; here only an active
            // explosion counts.
            var groupingProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);
            if(groupingProperties.Has<ExplosionProjectileGroupingProperty>((epgp) => epgp.IsActive))
            {
                _towerLifeManager.HandleNearbyExplosion();
            }
        }
        #endregion

        #region ISyncUpdateable Implementation
        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
            // Fires first; the turn is only requested here and is carried out later by Update.
            InstantiateCannonBallBoardObjects();

            _delayedTurnRequested = true;
            _delayedTurnRequestTimeStamp = Time.time;
        }
        #endregion

        #region Methods 

        private void InstantiateCannonBallBoardObjects()
        {
            // Every fireball gets the identity rotation; its travel direction is carried by
            // FacingDirection instead.
            var fireballGoOrientation = Quaternion.identity;
            for (int fireDirectionIx = 0; fireDirectionIx < PassageBoard.FacingDirection.BaseDirections.Length; fireDirectionIx++)
            {
                if (FireDirectionIsActive(fireDirectionIx))
                {
                    Vector3 fireFacingDirection = PassageBoard.FacingDirection.BaseDirections[fireDirectionIx];
                    // Example: a direction vector of (1, 0) places the fireball 0.2 units along x
                    // from the tower's local position.
                    var fireBallPosition = transform.localPosition + fireFacingDirection * FireballDisplacement;

                    Pools.Instance.Get(PoolFeedBehavior.Current.FireballPrefab).Retrieve(
                        (fireballGo) => 
                        {
                            fireballGo.transform.position = fireBallPosition;
                            fireballGo.transform.rotation = fireballGoOrientation;

                            var fireballGameObject = fireballGo.GetComponent<FireballBoardObjectBehavior>();
                            fireballGameObject.FacingDirection = new FacingDirection((Vector2)fireFacingDirection);
                            // Records this tower as the fireball's producer.
                            fireballGameObject.ProjectileProducer = this.gameObject;
                        }
                    );
                }
            }

            // Plays once per volley, even when no direction is active.
            _audioSource.PlayOneShot(CannonballProjectileAudioClip);
        }

        private bool FireDirectionIsActive(int fireDirectionIx)
        {
            // Turn moves FacingDirection by two per step, so halving with integer division gives
            // one step per base direction. The loop index is then subtracted to make the index
            // relative. Example: facing index 5 gives 2, so loop index 0 checks 2 and loop index 3
            // checks -1.
            return _fireDirections.ContainsBaseDirectionIndex(FacingDirection.GetValueAsDirectionIndex()/2 - fireDirectionIx);
        }

        private void Turn()
        {
            // A RotationDirection of 0 leaves both the animator and FacingDirection untouched.
            if (0 == RotationDirection) { return; }

            _rotatingTowerAnimator.Turn(RotationDirection);
            // Example: a RotationDirection of -1 turns the animator by -1 and moves
            // FacingDirection by -2.
            FacingDirection.ChangeBy(RotationDirection*2);
        }
        #endregion
        #region IBoardObject Implementation
        public override string Name
        {
            get { return _name; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.TowerCannon; }
        }

        public override void Reload()
        {
            base.Reload();

            // Re-aligns the sprite with FacingDirection after the base reload.
            _rotatingTowerAnimator.SetDirection(FacingDirection);
        }

        public override void InitializeAfterInstantiate(CannonTowerBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);

            FirstShootDelay = initializationData.Delay;
            ShootInactivityTime = initializationData.ShootInterval;
            // Setting FireDirectionMode also rebuilds the name.
            FireDirectionMode = initializationData.FireDirectionMode;  
            RotationDirection = initializationData.RotationDirection;
            Guid = initializationData.Guid;
            // The Level setter refreshes the aura only if IsReady; otherwise the
            // RefreshUpgradeAuraFx call in Start covers it.
            Level = initializationData.Level;
        }
        #endregion       

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();
            // The tower carries only a solid grouping property.
            GroupingProperties.Add(new SolidGroupingProperty());
        }

        private void InitializeTriggeredGameObjectHandlerBehavior()
        {
            // Contacts are reported on every tick; only objects with explosion grouping properties pass the
            // filter.
            var triggeredGameObjectHandler = TriggeredGameObjectHandlerFactory.Create(updateOnPositionChangeOnly: false, filter: (tgo) =>
            {
                // Objects with no grouping-properties owner, or whose grouping properties are
                // null, are rejected before the check for an explosion property.
                var tgoGroupingPropertiesOwner = tgo.AsGroupingPropertiesOwner();
                return 
                    tgoGroupingPropertiesOwner != null 
                    && tgoGroupingPropertiesOwner.GroupingProperties != null
                    && tgoGroupingPropertiesOwner.GroupingProperties.Has<ExplosionProjectileGroupingProperty>();
            });

            triggeredGameObjectHandler.GameObjectAdded += TriggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectUpdated += TriggeredGameObjectHandler_GameObjectAddedOrUpdated;

            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, CollisionDetectionDeltaTime);
        }

        private void InitializeRotatingTowerAnimator()
        {
            // Uses the first SpriteRenderer among the children and the FireDirectionMode current
            // at Start.
            _rotatingTowerAnimator = new RotatingTowerAnimator(GetComponentInChildren<SpriteRenderer>(), "steel_rotating_tower", FireDirectionMode);
            _rotatingTowerAnimator.SetDirection(FacingDirection);
        }

        private void SetObjectName()
        {
            _name = RotatingTowerNameFormatter.Format("cannon_tower", FireDirectionMode);
        }

        private void InitializeFireDirections()
        {
            _fireDirections = new RotatingTowerFireDirections(FireDirectionMode);
        }

        private void RefreshUpgradeAuraFx()
        {
            // _upgradeAuraFxBehavior is passed by ref, so the helper may set or replace it for the
            // current Level.
            UpgradeAuraFxBehavior.RetrieveFromPoolAndAttach(Transform, ref _upgradeAuraFxBehavior, Level);
        }

        public bool CanCollapse()
        {
            // Collapse is always permitted for this tower.
            return true;
        }

        #region IUpgradableObject Implementation

        private int _level;

        public string Guid { get; set; }

        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
                // Before the tower is ready, Start does this refresh instead.
                if (IsReady) { RefreshUpgradeAuraFx(); }
            }
        }

        #endregion
    }
}
