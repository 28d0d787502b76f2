/*
 * Drives a laser tower on the board. Once descriptor data is in, it schedules a repeating cycle on
 * the shared SyncUpdater: warm-up animation, beam on, beam off, then rotation. Each step goes to
 * one lightning projectile per direction, the sprite animator and the tower's audio child. Timing
 * comes from FirstShootDelay, ShootInactivityTime and the fixed one-second ShootActivityTime, so
 * every period is activity plus inactivity. In inactive board mode only the animator and fire
 * directions are built, and no schedule, projectiles or explosion listener exist. Nearby active
 * explosions are passed on to a TowerLifeManager.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.Readiness;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    public class LaserTowerBoardObjectBehavior : BoardObjectBehavior<LaserTowerBoardObjectDescriptor>, IUpgradableObject, ICommonTowerObject, ITowerLifeManagable
    {
        /// <summary>
        /// Check interval handed to the trigger handler that watches for nearby explosions.
        /// </summary>
        private const float CollisionDetectionDeltaTime = 0.06f;
        /// <summary>
        /// Length of each beam burst in seconds; LaserTowerFireAnimation reuses it as its fire
        /// phase, so changing it stretches both the beam and the animation.
        /// </summary>
        public const float ShootActivityTime = 1f;

        /// <summary>
        /// Nullable backing fields let the properties report defaults until descriptor data is
        /// applied: delay 0, inactivity 0, rotation -1 and mode All.
        /// </summary>
        private float? _firstShootDelay;
        private float? _shootInactivityTime;
        private int? _rotationDirection;
        private RotatingTowerFireDirectionMode? _fireDirectionMode;

        /// <summary>
        /// Indexed 0 to 3 by the same direction numbers FireBeginAction and FireEndAction test;
        /// null when Start returned early in inactive mode.
        /// </summary>
        private StripedProjectiles<LightingBehavior> _lightnings;

        public Material LaserMaterial;
        public GameObject LightningAudioObjectPrefab;

        private RotatingTowerAnimator _rotatingTowerAnimator;
        private LaserTowerBoardObjectAudioBehavior _audioBehavior;
        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
        private RotatingTowerFireDirections _fireDirections;
        private TowerLifeManager _towerLifeManager;
        /// <summary>
        /// Seconds of the first fire animation to skip when FirstShootDelay is shorter than the
        /// warm-up; reset to 0 once that first animation has started.
        /// </summary>
        private float _fireAnimationTimeOffset;

        private SyncUpdatable _fireAnimationBeginUpdatable;
        private SyncUpdatable _fireBeginUpdatable;
        private SyncUpdatable _fireEndUpdatable;
        private SyncUpdatable _turnBeginUpdatable;

        private string _name;

        public float FirstShootDelay
        {
            get { return _firstShootDelay ?? 0; }
            set { _firstShootDelay = value; }
        }

        public float ShootInactivityTime
        {
            get { return _shootInactivityTime ?? 0; }
            set { _shootInactivityTime = value; }
        }

        public int RotationDirection
        {
            get { return _rotationDirection ?? -1; }
            set { _rotationDirection = value; }
        }

        public RotatingTowerFireDirectionMode FireDirectionMode
        {
            get { return _fireDirectionMode ?? RotatingTowerFireDirectionMode.All;  }
            set
            {
                _fireDirectionMode = value;
                // The name depends on the mode, so it is rebuilt whenever the mode changes.
                SetObjectName();
            }
        }


        protected override void Awake()
        {
            base.Awake();
            // Sets a name from the default mode All; InitializeAfterInstantiate later replaces it
            // through the FireDirectionMode setter.
            SetObjectName();
            _audioBehavior = GetComponentInChildren<LaserTowerBoardObjectAudioBehavior>();
            _towerLifeManager = new TowerLifeManager(this, PoolFeedBehavior.Current.LightningTowerInFireFxPrefab);
            InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();
            // The animator and fire directions are built before the activity check because Update
            // and Reload use the animator in every mode.
            InitializeRotatingTowerAnimator();
            InitializeFireDirections();

            // In inactive mode the tower only shows its sprite: no beams, schedule or explosion
            // handling are set up.
            if(BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive)
                return;

            CreateLightnings();
            InitializeLightnings();
            SetupWork();
            InitializeTriggeredGameObjectHandlerBehavior();
            SyncUpdater.Register(this);
        }

        private void Update()
        {
            _rotatingTowerAnimator.Update();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // _lightnings is null when Start returned early in inactive mode.
            if(_lightnings != null)
                _lightnings.DestroyProjectiles();
            DisposeWork();
        }

        private void TriggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender, EventArgs<ITriggeredGameObject> e)
        {
            // The handler's filter already admits only objects carrying
            // ExplosionProjectileGroupingProperty; here only an active one is passed to the life
            // manager.
            if (GroupingPropertiesResolver.Instance.Resolve(e.Data).Has<ExplosionProjectileGroupingProperty>(epgp => epgp.IsActive))
                _towerLifeManager.HandleNearbyExplosion();
        }

        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
        }

        private void SetupWork()
        {
            _fireAnimationBeginUpdatable = new SyncUpdatable(FireAnimationBeginUpdatable, 0);
            _fireBeginUpdatable = new SyncUpdatable(FireBeginAction, 0);
            _fireEndUpdatable = new SyncUpdatable(FireEndAction, 0);
            _turnBeginUpdatable = new SyncUpdatable(TurnBeginAction, 0);

            // Every callback uses the same period and differs only in its delay: fire begins at
            // FirstShootDelay, while fire end and the turn come ShootActivityTime later. For
            // example, inactivity 2 gives a 3 s period.
            var periodTime = ShootActivityTime + ShootInactivityTime;
            // WarmingUpTime is 4/15, about 0.267 s. A 0.1 s first delay gives an offset of about
            // 0.167 s, because the first warm-up cannot start early enough; a 0.5 s delay gives 0.
            _fireAnimationTimeOffset = Mathf.Max(0, LaserTowerFireAnimation.WarmingUpTime - FirstShootDelay);
            // The animation callback also receives -WarmingUpTime, which ties its timing to the
            // warm-up length before each shot.
            SyncUpdater.Register(_fireAnimationBeginUpdatable, periodTime, FirstShootDelay, -LaserTowerFireAnimation.WarmingUpTime);
            SyncUpdater.Register(_fireBeginUpdatable, periodTime, FirstShootDelay);
            // Fire end and the turn share a time, and fire end is registered first. FireEndAction
            // must test the same FacingDirection that FireBeginAction used, or beams enabled under
            // the old facing would not be disabled.
            SyncUpdater.Register(_fireEndUpdatable, periodTime, FirstShootDelay + ShootActivityTime);
            SyncUpdater.Register(_turnBeginUpdatable, periodTime, FirstShootDelay + ShootActivityTime);

            // Starts the first animation at once, partway through, to make up for the early first
            // shot. FireAnimationBeginUpdatable then resets the offset, so later cycles play in
            // full.
            if (_fireAnimationTimeOffset > 0)
            {
                var oneTimeSyncUpdatable = new OneTimeSyncUpdatable(string.Empty, FireAnimationBeginUpdatable, null);
                SyncUpdater.Register(oneTimeSyncUpdatable, 1, 0);
            }
        }

        private void DisposeWork()
        {
            SyncUpdater.Unregister(_fireAnimationBeginUpdatable);
            SyncUpdater.Unregister(_fireBeginUpdatable);
            SyncUpdater.Unregister(_fireEndUpdatable);
            SyncUpdater.Unregister(_turnBeginUpdatable);
        }

        private void FireAnimationBeginUpdatable(SyncUpdateInfo syncUpdateInfo)
        {
            // Charge is played only for full animations; a first animation that skips part of the
            // warm-up also skips the charge sound.
            if (_fireAnimationTimeOffset == 0)
                _audioBehavior.Charge();
            _rotatingTowerAnimator.Fire(_fireAnimationTimeOffset);
            _fireAnimationTimeOffset = 0;
        }

        private void FireBeginAction(SyncUpdateInfo syncUpdateInfo)
        {
            // Direction numbers 0 to 3 index _lightnings; which of them fire depends on the
            // current facing and the fire direction mode.
            for (var direction = 0; direction < 4; ++direction)
            {
                if (_fireDirections.DirectionIsActive(FacingDirection, direction))
                    _lightnings[direction].EnableShot();
            }
            _audioBehavior.Fire();
        }

        private void FireEndAction(SyncUpdateInfo syncUpdateInfo)
        {            
            for (var direction = 0; direction < 4; ++direction)
            {
                if (_fireDirections.DirectionIsActive(FacingDirection, direction))
                    _lightnings[direction].DisableShot();
            }
            _audioBehavior.Discharge();
        }

        private void TurnBeginAction(SyncUpdateInfo syncUpdateInfo)
        {
            // RotationDirection 0 keeps the tower fixed. Otherwise the facing changes by twice the
            // value, so the default -1 changes it by -2.
            if (RotationDirection == 0)
                return;

            _rotatingTowerAnimator.Turn(RotationDirection);
            FacingDirection.ChangeBy(RotationDirection * 2);
        }

        private void InitializeRotatingTowerAnimator()
        {
            _rotatingTowerAnimator = new RotatingTowerAnimator(
                GetComponentInChildren<SpriteRenderer>(), "glassy_rotating_tower",
                FireDirectionMode,
                new LaserTowerFireAnimation());
            _rotatingTowerAnimator.SetDirection(FacingDirection);
        }

        private void InitializeFireDirections()
        {
            _fireDirections = new RotatingTowerFireDirections(FireDirectionMode);
        }

        private void CreateLightnings()
        {
            _lightnings = new StripedProjectiles<LightingBehavior>();
        }

        private void InitializeLightnings()
        {
            var length = 0.1f;
            // SetupLightingBehavior is handed in as the callback that configures each created
            // projectile with its position and facing.
            _lightnings.InitializeProjectiles("Lighting", Position, SyncUpdater, SetupLightingBehavior, ref length);
        }

        private void SetupLightingBehavior(LightingBehavior lightingBehavior, Vector2 position, IFacingDirection facingDirection)
        {
            // Passes the tower as the upgradable producer, so each beam can read its Level for its
            // death-damage property.
            lightingBehavior.Setup(position, facingDirection, LaserMaterial, this, LightningAudioObjectPrefab);
        }

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new SolidGroupingProperty());
        }

        private void InitializeTriggeredGameObjectHandlerBehavior()
        {
            //Позволяет получать информацию о произошедшем взрыве поблизости
            var triggeredGameObjectHandler = TriggeredGameObjectHandlerFactory.Create(
                false, 
                tgo =>
                {
                    var gpOwner = tgo.AsGroupingPropertiesOwner();
                    // Admits objects whose grouping properties include
                    // ExplosionProjectileGroupingProperty, active or not; the IsActive test
                    // happens in the event handler.
                    return gpOwner != null && gpOwner.GroupingProperties != null && gpOwner.GroupingProperties.Has<ExplosionProjectileGroupingProperty>();
                });

            // Added and updated events share one handler, so an explosion that becomes active
            // after entering still reaches the life manager.
            triggeredGameObjectHandler.GameObjectAdded += TriggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectUpdated += TriggeredGameObjectHandler_GameObjectAddedOrUpdated;

            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, CollisionDetectionDeltaTime);
        }

        private void SetObjectName()
        {
            _name = RotatingTowerNameFormatter.Format("laser_tower", FireDirectionMode);
        }

        #region IBoardObject
        public override string Name
        {
            get { return _name; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.TowerLaser; }
        }
        #endregion

        public override void Reload()
        {
            base.Reload();
            // Realigns the sprite with FacingDirection, which turns may have changed since the
            // animator was built.
            _rotatingTowerAnimator.SetDirection(FacingDirection);
        }

        /// <summary>
        /// Applies descriptor data; Start builds the animator, fire directions and schedule from
        /// these values, so they only take effect if set before Start.
        /// </summary>
        public override void InitializeAfterInstantiate(LaserTowerBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);
            FirstShootDelay = initializationData.Delay;
            ShootInactivityTime = initializationData.InactivityTime;
            RotationDirection = initializationData.RotationDirection;
            FireDirectionMode = initializationData.FireDirectionMode;
            Guid = initializationData.Guid;
            Level = initializationData.Level;
        }

        #region ICollapsibleTower implementation
        public bool CanCollapse()
        {
            return true;
        }
        #endregion

        #region IUpgradableObject implementation
        public string Guid { get; set; }

        /// <summary>
        /// Level is read by each beam when it builds its death-damage property.
        /// </summary>
        public int Level { get; set; }

        #endregion
    }
}
