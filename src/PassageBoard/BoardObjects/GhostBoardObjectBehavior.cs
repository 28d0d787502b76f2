/*
 * Drives a ghost enemy that walks back and forth along a route of board positions and turns around
 * when it touches a wall. InitializeAfterInstantiate must run before Start, because Start hands
 * the Route instance it creates to a RoutedEnemyPositionController that keeps it for its lifetime.
 * After Start, SyncUpdate fires every 0.075 s to pick the next route target, FixedUpdate moves
 * toward that target each physics step, and wall triggers flip the route's direction. OnDestroy
 * removes the ghost from the SyncUpdater.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class GhostBoardObjectBehavior : BoardObjectBehavior<RoutedEnemyBoardObjectDescriptor>,
        IRouteObject, ISpeedPropertyOwner, ISyncUpdatable, IUpgradableObject
    {
        public Route Route;
        public UnityEngine.Vector2 TargetLocalPosition;

        #region internal update variables

        /// <summary>
        /// Shared tick interval for both the SyncUpdater registration and the wall trigger handler.
        /// </summary>
        private float InternalUpdateDeltaTime = 0.075f;
        #endregion
        #region dependent behavior or objectg

        private MovingBoardObjectBehavior _movingBoardObjectBehavior;
        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
        private GhostBoardObjectAudioBehavior _ghostBoardObjectAudioBehavior;
        private RoutedEnemyPositionController _routedEnemyPositionController;
        private CreatureBoardObjectDisplayBehavior _creatureBoardObjectDisplayBehavior;

        #endregion

        /// <summary>
        /// Route is created before SetRoute because SetRoute fills it in place, and the current
        /// Position then picks the starting step.
        /// </summary>
        public override void InitializeAfterInstantiate(RoutedEnemyBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);
            Speed = initializationData.Speed;
            Route = new Route();
            SetRoute(initializationData.Route);
            Guid = initializationData.Guid;
            // Level must be set here, because Start reads it when it builds the death damage
            // property.
            Level = initializationData.Level;
        }

        #region overrides

        protected override void Start()
        {
            base.Start();
            _movingBoardObjectBehavior = GetComponent<MovingBoardObjectBehavior>();
            if (_movingBoardObjectBehavior == null)
            {
                throw new ComponentRequiredException("Component of type MovingBoardObjectBehavior is required.");
            }
            // Must follow the GetComponent call above, since the movable property stores the
            // moving behavior.
            InitializeGroupingProperties();
            InitializeTriggeredGameObjectHandlerBehavior();
            // The controller keeps this Route instance, so later SetRoute or Revert calls affect
            // its targets directly.
            _routedEnemyPositionController = new RoutedEnemyPositionController(
                Route, _movingBoardObjectBehavior, FacingDirection);
            _creatureBoardObjectDisplayBehavior = GetComponentInChildren<CreatureBoardObjectDisplayBehavior>();
            _ghostBoardObjectAudioBehavior = GetComponent<GhostBoardObjectAudioBehavior>();
            _ghostBoardObjectAudioBehavior.PlayRandomWalkingLoop();
            FacingDirection.Changed += FacingDirection_Changed;
            // Shows the initial facing with a forced stop, because the Changed handler only fires
            // on later changes.
            _creatureBoardObjectDisplayBehavior.SetFacingDirectionWithForcedStop(FacingDirection);
            SyncUpdater.Register(this, InternalUpdateDeltaTime);
        }

        void FixedUpdate()
        {
            // While board objects are inactive the ghost stays in place, but SyncUpdate can still
            // change its target.
            if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive)
            {
                return;
            }
            _routedEnemyPositionController.PositionFixedUpdate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SyncUpdater.Unregister(this);
        }

        private void _triggeredGameObjectHandler_GameObjectAdded(object sender, EventArgs<ITriggeredGameObject> e)
        {
           // Only wall objects pass the handler's filter, and this grouping check must also find a
           // wall property before the ghost reverses.
           IGroupingProperties triggeredGameObjectGroupingProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);
           if (triggeredGameObjectGroupingProperties.Has<WallGroupingProperty>())
           {
               Reverse();
           }
        }

        private void FacingDirection_Changed(object sender, EventArgs<IFacingDirection> e)
        {
            // Every change of direction resets the display speed level to 1 before applying the
            // new facing.
            _creatureBoardObjectDisplayBehavior.SetSpeedLevel(1);
            _creatureBoardObjectDisplayBehavior.SetFacingDirection(e.Data);
        }

        #endregion
        #region public

        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
            InternalUpdate();
        }

        /// <summary>
        /// Two cases: if the ghost has stopped, it is retargeted at the current step, and if that
        /// target is already reached, the route advances one step and the next target is set. Both
        /// can happen in the same tick.
        /// </summary>
        private void InternalUpdate()
        {
            if (!Route.Defined)
            {
                return;
            }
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

        #endregion
        #region IBoardObject

        public override string Name
        {
            get { return "ghost"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get
            {
                return BoardObjectTypeId.Ghost;
            }
        }
        #endregion
        #region IRouteObject

        /// <summary>
        /// The route direction is flipped and the next step is targeted at once, so the ghost turns
        /// without finishing its current move.
        /// </summary>
        private void Reverse()
        {
            Route.Revert();
            UnityEngine.Vector2 nextStep = Route.GetNextStep();
            _routedEnemyPositionController.SetNextPosition(nextStep, Speed);
        }

        public UnityEngine.Vector2[] RouteVector
        {
            get { return Route.OriginalRouteVector; }
        }

        /// <summary>
        /// The starting step is matched to the current Position only when the route is defined, and
        /// an undefined route makes InternalUpdate do nothing.
        /// </summary>
        public void SetRoute(UnityEngine.Vector2[] route)
        {
            Route.Set(route);
            if (Route.Defined)
            {
                Route.SetCurrentStepByPosition(Position);
            }
        }

        #endregion
        #region ISpeedPropertyOwner

        public float Speed { get; set; }

        #endregion
        #region IMoleculeObject
        public string Guid { get; set; }

        #endregion
        #region IUpgradableObject

        public int Level { get; set; }

        #endregion

        #region private
        /// <summary>
        /// Runs from Start, so the damage property gets the Level value at that moment and does not
        /// see later changes to Level.
        /// </summary>
        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new MovableGroupingProperty()
            {
                MovingBoardObjectBehavior = _movingBoardObjectBehavior
            });
            GroupingProperties.Add(new CreatureGroupingProperty()
            {
                IsGhost = true,
                IsHovering = true
            });
            GroupingProperties.Add(new DeathTypeProviderGroupingProperty(DeathType.ClashWithCreature));
            GroupingProperties.Add(new DeathDamageProviderGroupingProperty(Level));
        }

        private void InitializeTriggeredGameObjectHandlerBehavior()
        {
            // The filter accepts only triggered objects that resolve to a typed board object whose
            // type id is Wall, and all others are ignored.
            TriggeredGameObjectHandler triggeredGameObjectHandler = TriggeredGameObjectHandlerFactory.Create(true,
                tgo =>
                {
                   return tgo.AsTypedBoardObject() != null && tgo.AsTypedBoardObject().TypeId == BoardObjectTypeId.Wall;
                });
            triggeredGameObjectHandler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAdded;
            // The handler component is added at runtime and is set up with the same interval as
            // the sync updates.
            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, InternalUpdateDeltaTime);
        }

        #endregion
    }
}
