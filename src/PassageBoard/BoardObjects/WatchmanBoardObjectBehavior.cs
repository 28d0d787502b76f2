/*
 * Routed enemy that patrols a route, turns back at obstacles and dies from deadly contacts.
 * InitializeAfterInstantiate copies speed, route, guid and level from the descriptor. Start then
 * requires a MovingBoardObjectBehavior, builds the position controller over Route, and wires up
 * display, audio, grouping properties, a trigger handler and a life manager. It finally registers
 * with SyncUpdater at 0.2 s. FixedUpdate moves the enemy on each physics step while board objects
 * are active, and SyncUpdate advances route steps on the slower tick. Trigger events are checked
 * first for death and then for reversing.
 */
using System;
using Passage.Assets.Scripts.ObjectPooling;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class WatchmanBoardObjectBehavior
        : BoardObjectBehavior<RoutedEnemyBoardObjectDescriptor>, IRouteObject, ISpeedPropertyOwner, ISyncUpdatable,
            IUpgradableObject, ICreatureLifeManagable
    {
        /// <summary>
        /// Interval in seconds, used both for the SyncUpdater registration and for the trigger
        /// handler setup.
        /// </summary>
        private const float InternalUpdateDeltaTime = 0.2f;

        public GameObject DebrisPrefab;

        private MovingBoardObjectBehavior                  _movingBoardObjectBehavior;
        private TriggeredGameObjectHandlerBehavior         _triggeredGameObjectHandlerBehavior;
        private RoutedEnemyPositionController              _routedEnemyPositionController;
        private CreatureBoardObjectDisplayBehavior         _creatureBoardObjectDisplayBehavior;
        private WatchmanBoardObjectAudioBehavior           _watchmanBoardObjectAudioBehavior;
        private CreatureLifeManager _lifeManager;

        /// <summary>
        /// Created in InitializeAfterInstantiate and handed to the controller in Start, so
        /// InitializeAfterInstantiate has to run before Start.
        /// </summary>
        public Route Route;

        public override void InitializeAfterInstantiate(RoutedEnemyBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);
            Speed     = initializationData.Speed;
            // Route must exist before SetRoute, which also aligns the current step with the
            // object's position.
            Route     = new Route();
            SetRoute(initializationData.Route);
            Guid      = initializationData.Guid;
            Level     = initializationData.Level;
        }

        protected override void Start()
        {
            base.Start();

            _movingBoardObjectBehavior = GetComponent<MovingBoardObjectBehavior>();
            if (ObjectSafety.IsNull(_movingBoardObjectBehavior))
            {
                throw new ComponentRequiredException(
                    $"Component of type {nameof(MovingBoardObjectBehavior)} is required.");
            }

            // The controller gets this same Route instance, so the MoveNext and Revert calls here
            // change what it follows.
            _routedEnemyPositionController = new RoutedEnemyPositionController(Route, _movingBoardObjectBehavior,
                FacingDirection);

            _creatureBoardObjectDisplayBehavior = GetComponentInChildren<CreatureBoardObjectDisplayBehavior>();
            _watchmanBoardObjectAudioBehavior   = GetComponent<WatchmanBoardObjectAudioBehavior>();
            _watchmanBoardObjectAudioBehavior.PlayRandomWalkingLoop();
            FacingDirection.Changed += FacingDirection_Changed;
            _creatureBoardObjectDisplayBehavior.SetFacingDirectionWithForcedStop(FacingDirection);

            // Needs _movingBoardObjectBehavior from above and Level from the descriptor, so it
            // runs only after both are set.
            InitializeGroupingProperties();
            InitializeTriggeredGameObjectHandlerBehavior();

            // Built after the display behavior is looked up, because the life manager is given
            // that display.
            _lifeManager = new CreatureLifeManager(this, _creatureBoardObjectDisplayBehavior, DebrisPrefab);

            // Registered last, so the first SyncUpdate finds the life manager and controller
            // ready. OnDestroy unregisters it.
            SyncUpdater.Register(this, InternalUpdateDeltaTime);
        }

        private void FixedUpdate()
        {
            if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive)
                return;

            _routedEnemyPositionController.PositionFixedUpdate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            SyncUpdater.Unregister(this);
        }

        /// <summary>
        /// Handles added, updated and removed objects alike. Death is checked first and returns
        /// early, so a creature that is dying does not also reverse. The IsAlive guard stops
        /// repeated death requests.
        /// </summary>
        private void _triggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender,
            EventArgs<ITriggeredGameObject> e)
        {
            var groupingProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);

            if (_lifeManager.IsAlive && NeedsToDie(groupingProperties, e.Data.LifeState))
            {
                _lifeManager.RequestDeath(DeathType.Default);
                return;
            }

            if (Route.Defined && NeedsToReverse(groupingProperties, e.Data.LifeState))
            {
                Reverse(e.Data.GameObject);
            }
        }

        private void FacingDirection_Changed(object sender, EventArgs<IFacingDirection> e)
        {
            // Every direction change resets the display speed level to 1 before turning the
            // sprite.
            _creatureBoardObjectDisplayBehavior.SetSpeedLevel(1);
            _creatureBoardObjectDisplayBehavior.SetFacingDirection(e.Data);
        }

        private bool NeedsToDie(IGroupingProperties groupingProperties,
            TriggeredGameObjectLifeState triggeredGameObjectLifeState)
        {
            return ReactionDetectors.AliveSolidDeathDetector.CreatureNeedsToDie(
                gameObject, Position, true, groupingProperties, triggeredGameObjectLifeState);
        }

        private bool NeedsToReverse(IGroupingProperties groupingProperties,
            TriggeredGameObjectLifeState triggeredGameObjectLifeState)
        {
            // Only Updated contacts cause a turn. Blockers are solid objects (except a pushable
            // sitting in a hole), non-ghost creatures, walls, and striped projectiles that block
            // this enemy's board cell.
            return triggeredGameObjectLifeState == TriggeredGameObjectLifeState.Updated
                   && ((groupingProperties.Has<SolidGroupingProperty>()
                        && !groupingProperties.Has<PushableGroupingProperty>(
                            pgp => pgp.InHole))
                       || (groupingProperties.Has<CreatureGroupingProperty>(cgp => !cgp.IsGhost))
                       || groupingProperties.Has<WallGroupingProperty>()
                       || groupingProperties.Has<StripedProjectileGroupingProperty>(
                           spgp => spgp.BlocksAt(BW.WorldPositionToBoardPosition(Position))));
        }

        /// <summary>
        /// The life manager updates even without a route. With a route, an idle enemy is given its
        /// next target. When that target is reached, the route advances and a new target is set,
        /// and both branches can run in the same tick.
        /// </summary>
        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
            _lifeManager.Update();

            if (!Route.Defined)
                return;

            if (!_movingBoardObjectBehavior.IsInMovingState)
            {
                _routedEnemyPositionController.SetNextPositionFromRoute(Speed);
            }

            if (_routedEnemyPositionController.NextPositionReached)
            {
                Route.MoveNext();
                _routedEnemyPositionController.SetNextPositionFromRoute(Speed);
            }
        }

        private void Reverse(GameObject gameObject)
        {
            // Objects that are not in front of the enemy are ignored, except walls, which always
            // make it turn.
            if (!BW.IsInFront(Transform.position, FacingDirection.Value,
                    gameObject.transform.position) && ObjectSafety.IsNull(gameObject.GetComponent<WallBoardObjectBehavior>()))
            {
                return;
            }
            
            // After Revert, the next step points back along the reversed route, and the enemy is
            // sent there at its current Speed.
            Route.Revert();
            var nextStep = Route.GetNextStep();
            _routedEnemyPositionController.SetNextPosition(nextStep, Speed);
        }

        #region Implemented abstract members of BoardObjectBehavior

        public override string Name
        {
            get { return "watchman"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Watchman; }
        }

        #endregion

        #region ISpeedPropertyOwner implementation

        public Vector2[] RouteVector
        {
            get { return Route.OriginalRouteVector; }
        }

        public void SetRoute(Vector2[] route)
        {
            Route.Set(route);
            // An undefined route skips aligning the current step with the position.
            if (Route.Defined)
            {
                Route.SetCurrentStepByPosition(Position);
            }
        }

        public float Speed { get; set; }

        #endregion

        public string Guid { get; set; }

        public int Level { get; set; }

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new SolidGroupingProperty());
            GroupingProperties.Add(new MovableGroupingProperty() { MovingBoardObjectBehavior = _movingBoardObjectBehavior });
            GroupingProperties.Add(new CreatureGroupingProperty { IsGhost = false, IsHovering = true });
            GroupingProperties.Add(new DeathTypeProviderGroupingProperty(DeathType.ClashWithCreature));
            // Level is passed as an int value, so later changes to Level do not reach this
            // property.
            GroupingProperties.Add(new DeathDamageProviderGroupingProperty(Level));
        }

        private void InitializeTriggeredGameObjectHandlerBehavior()
        {
            var triggeredGameObjectHandler = EnemyTriggeredGameObjectHandlerFactory.Create();
            triggeredGameObjectHandler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectUpdated += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            // Removal events go to the same handler, which treats them by the removed object's
            // LifeState.
            triggeredGameObjectHandler.GameObjectRemoved += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;

            // The handler component is added at runtime and polls at the same 0.2 s interval.
            _triggeredGameObjectHandlerBehavior =
                gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, InternalUpdateDeltaTime);
        }
    }
}
