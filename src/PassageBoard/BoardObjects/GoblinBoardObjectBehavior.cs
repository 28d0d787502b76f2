/*
 * Drives a board enemy that walks a route, chases the player once it is seen along its facing
 * line, and turns in place to look around when it loses the player or has no route.
 * InitializeAfterInstantiate must run before Start, because Start reads the route that it fills
 * in. Start builds a four-state machine, which SyncUpdate advances every 0.2 seconds; FixedUpdate
 * moves the body toward whatever target RoutedEnemyPositionController holds. Trigger events either
 * request death through CreatureLifeManager or flag a pending reversal and step the state machine
 * at once. All state callbacks share one InternalStateData instance.
 */
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.ReactionDetectors;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.Readiness;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using Passage.Assets.Scripts.StateMachine;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class GoblinBoardObjectBehavior : BoardObjectBehavior<RoutedEnemyBoardObjectDescriptor>, IRouteObject, ISpeedPropertyOwner, ISyncUpdatable, IUpgradableObject, ICreatureLifeManagable
    {
        /// <summary>
        /// Period for both the SyncUpdater registration and the trigger handler. It is also the
        /// fixed amount added to LookAroundTimer on each look-around update, so that timer counts
        /// calls rather than measured time.
        /// </summary>
        private const float InternalUpdateDeltaTime = 0.2f;
        /// <summary>
        /// With 0.2 steps, the timer first reaches this value at 1.6, on the ninth look-around
        /// update after entry. The modulo in LookAroundStateUpdate then carries the 0.1 overshoot
        /// into the next turn.
        /// </summary>
        private const float LookAroundTurnInterval = 1.5f;
        /// <summary>
        /// A descriptor speed of 1.5 gives a patrol speed of 1.5 and a pursuit speed of 3.
        /// </summary>
        private const float PursuitToPatrolSpeedRatio = 2f;
        private const string IsPursuitParametrName = "IsPursuit";

        /// <summary>
        /// Handed to CreatureLifeManager in Start.
        /// </summary>
        public GameObject DebrisPrefab;

        private MovingBoardObjectBehavior _movingBoardObjectBehavior;
        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
        /// <summary>
        /// Created in InitializeAfterInstantiate. Start, the state callbacks and the trigger
        /// handler all read and write this same instance.
        /// </summary>
        private InternalStateData _internalStateData;
        private Passage.Assets.Scripts.StateMachine.StateMachine _internalStateMachine;
        private RoutedEnemyPositionController _routedEnemyPositionController;
        private CreatureBoardObjectDisplayBehavior _creatureBoardObjectDisplayBehavior;
        private GoblinBoardObjectAudioBehavior _goblinBoardObjectAudioBehavior;
        private CreatureLifeManager _lifeManager;

        private enum WatchmanBoardObjectBehaviorState
        {
            Idle, Patrol, Pursuit, LookAround
        }

        /// <summary>
        /// Both speeds are overwritten from the descriptor in InitializeInternalStateData. The
        /// Speed setter later changes only the patrol speed.
        /// </summary>
        private float _patrolSpeed = 1f;
        private float _pursuitSpeed = 2f;

        /// <summary>
        /// Position is a snapped point that EvaluatePlayerSpottedPosition aligns with the goblin's
        /// own row or column, not the player's exact position.
        /// </summary>
        public struct SpottedPlayerInfo
        {
            public readonly Vector2 Position;
            public readonly IBoardObject PlayerBoardObject;

            public SpottedPlayerInfo(Vector2 position, IBoardObject playerBoardObject)
            {
                Position = position;
                PlayerBoardObject = playerBoardObject;
            }
        }

        /// <summary>
        /// A null LastSpottedPlayerInfo means there is no target, and a LookAroundRotation of 0
        /// means no turn side has been chosen. A non-null ReverseCollisionGameObject is a pending
        /// reversal that the next Patrol or Pursuit update consumes and clears.
        /// </summary>
        private class InternalStateData
        {
            public Route Route { get; set; }
            public SpottedPlayerInfo? LastSpottedPlayerInfo { get; set; }
            public int LookAroundRotation { get; set; }
            public float LookAroundTimer { get; set; }
            public GameObject ReverseCollisionGameObject { get; set; }
        }

        /// <summary>
        /// Returns the same array as RouteVector.
        /// </summary>
        public Vector2[] Route { get { return _internalStateData.Route.OriginalRouteVector; } }

        /// <summary>
        /// Called on every SearchPlayer; a null result skips that search.
        /// </summary>
        public Func<PlayerBoardObjectBehavior> PlayerBoardObjectBehaviorGetter { get; set; }

        /// <summary>
        /// Must precede Start, since Start passes _internalStateData.Route to the position
        /// controller.
        /// </summary>
        public override void InitializeAfterInstantiate(RoutedEnemyBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);
            InitializeInternalStateData(initializationData);
            PlayerBoardObjectBehaviorGetter = initializationData.PlayerBoardObjectBehaviorGetter;
            Guid = initializationData.Guid;
            Level = initializationData.Level;
        }

        protected override void Awake()
        {
            base.Awake();
            _movingBoardObjectBehavior = GetComponent<MovingBoardObjectBehavior>();
            _goblinBoardObjectAudioBehavior = GetComponent<GoblinBoardObjectAudioBehavior>();
        }

        /// <summary>
        /// SyncUpdater.Register comes last, after every field that SyncUpdate reads (_lifeManager
        /// and _internalStateMachine) has been assigned.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (_movingBoardObjectBehavior == null) { throw new ComponentRequiredException("Component of type MovingBoardObjectBehavior is required."); }
            InitializeGroupingProperties();
            InitializeTriggeredGameObjectHandlerBehavior();
            InitializeStateMachine(true);
            _routedEnemyPositionController = new RoutedEnemyPositionController(_internalStateData.Route, _movingBoardObjectBehavior, FacingDirection);
            _creatureBoardObjectDisplayBehavior = GetComponentInChildren<CreatureBoardObjectDisplayBehavior>();
            // The handler is subscribed first, then the current facing is pushed to the display
            // once with a forced stop, so the sprite matches even before the facing changes.
            FacingDirection.Changed += FacingDirection_Changed;
            _creatureBoardObjectDisplayBehavior.SetFacingDirectionWithForcedStop(FacingDirection);
            _goblinBoardObjectAudioBehavior.PlayRandomWalkingLoop();
            _lifeManager = new CreatureLifeManager(this, _creatureBoardObjectDisplayBehavior, DebrisPrefab);
            SyncUpdater.Register(this, InternalUpdateDeltaTime);
        }

        /// <summary>
        /// Movement runs at physics rate while state decisions run at the slower sync rate. Both
        /// are skipped while board objects are inactive.
        /// </summary>
        private void FixedUpdate()
        {
            if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive) { return; }
            _routedEnemyPositionController.PositionFixedUpdate();
        }

        /// <summary>
        /// Unregistering stops SyncUpdater from calling SyncUpdate on a destroyed object.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            SyncUpdater.Unregister(this);
        }

        /// <summary>
        /// Receives added, updated and removed events alike. Death is checked only while alive and
        /// takes precedence, returning before any reversal. NeedsToReverse accepts only the Added
        /// state, so updated or removed objects never cause a turn.
        /// </summary>
        private void _triggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender, EventArgs<ITriggeredGameObject> e)
        {
            var groupingProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);
            // Stays None unless the detector calls the consumer with a
            // DeathTypeProviderGroupingProperty.
            var deathType = DeathType.None;
            if (_lifeManager.IsAlive && NeedsToDie(groupingProperties, e.Data.LifeState, dtgp => deathType = dtgp.DeathType))
            {
                _lifeManager.RequestDeath(deathType);
                return;
            }
            if (NeedsToReverse(groupingProperties, e.Data.LifeState))
            {
                Reverse(e.Data.GameObject);
            }
        }

        /// <summary>
        /// Each facing change resets the display speed level to 1 before applying the new
        /// direction.
        /// </summary>
        private void FacingDirection_Changed(object sender, EventArgs<IFacingDirection> e)
        {
            _creatureBoardObjectDisplayBehavior.SetSpeedLevel(1);
            _creatureBoardObjectDisplayBehavior.SetFacingDirection(e.Data);
        }

        private bool NeedsToDie(IGroupingProperties groupingProperties, TriggeredGameObjectLifeState triggeredGameObjectLifeState, Action<DeathTypeProviderGroupingProperty> deathTypeConsumer)
        {
            return AliveSolidDeathDetector.CreatureNeedsToDie(gameObject, Position, false, groupingProperties, triggeredGameObjectLifeState, deathTypeConsumer);
        }

        /// <summary>
        /// True only for newly added obstacles: a solid that is not a pushable lying in a hole, a
        /// non-ghost creature, a wall, or a striped projectile that blocks at the goblin's board
        /// cell. SearchPlayer reuses this with Added to decide where line of sight ends.
        /// </summary>
        private bool NeedsToReverse(IGroupingProperties groupingProperties, TriggeredGameObjectLifeState triggeredGameObjectLifeState)
        {
            if (triggeredGameObjectLifeState == TriggeredGameObjectLifeState.Added &&
                ((groupingProperties.Has<SolidGroupingProperty>() && !groupingProperties.Has((PushableGroupingProperty pgp) => pgp.InHole))
                || (groupingProperties.Has((CreatureGroupingProperty cgp) => !cgp.IsGhost)) ||
                groupingProperties.Has<WallGroupingProperty>() ||
                groupingProperties.Has((StripedProjectileGroupingProperty spgp) => spgp.BlocksAt(BW.WorldPositionToBoardPosition(Position))))) { return true; }
            return false;
        }

        /// <summary>
        /// An obstacle that is not in front is ignored unless it is a wall. Otherwise the reversal
        /// is flagged and the state machine is stepped immediately instead of waiting up to 0.2
        /// seconds. In Idle or LookAround nothing consumes the flag, so it stays set until a Patrol
        /// or Pursuit update runs.
        /// </summary>
        private void Reverse(GameObject collisionGameObject)
        {
            if (!BW.IsInFront(Transform.position, FacingDirection.Value, collisionGameObject.transform.position) &&
                collisionGameObject.GetComponent<WallBoardObjectBehavior>() == null) { return; }

            _internalStateData.ReverseCollisionGameObject = collisionGameObject;
            _internalStateMachine.Update();
        }

        public override string Name { get { return "goblin"; } }

        public override BoardObjectTypeId TypeId { get { return BoardObjectTypeId.Goblin; } }

        /// <summary>
        /// Always starts from a fresh Route, then copies the descriptor's route into it. The
        /// pursuit speed is derived here once.
        /// </summary>
        private void InitializeInternalStateData(RoutedEnemyBoardObjectDescriptor initializationData)
        {
            _internalStateData = new InternalStateData
            {
                Route = new Route()
            };
            _internalStateData.Route.Set(initializationData.Route);
            _patrolSpeed = initializationData.Speed;
            _pursuitSpeed = initializationData.Speed * PursuitToPatrolSpeedRatio;
        }

        /// <summary>
        /// The life manager updates before the state machine on each tick.
        /// </summary>
        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
            _lifeManager.Update();
            _internalStateMachine.Update();
        }

        /// <summary>
        /// Idle leaves for Patrol when a route is defined and for LookAround otherwise. Pursuit and
        /// LookAround then alternate depending on whether a sighting exists. No transition leads
        /// back to Idle or Patrol, so a goblin that has chased the player never patrols again.
        /// </summary>
        private void InitializeStateMachine(bool run)
        {
            // A null action means transitions only switch states and run the begin and end
            // callbacks.
            const Action<State, Transition> act = null;
            var sb = new StateMachineBuilder(new TransitionFactory());
            var idle = sb.CreateState(WatchmanBoardObjectBehaviorState.Idle);
            var patrol = sb.CreateState(WatchmanBoardObjectBehaviorState.Patrol, PatrolStateBegin, PatrolStateUpdate, null);
            var pursuit = sb.CreateState(WatchmanBoardObjectBehaviorState.Pursuit, PursuitStateBegin, PursuitStateUpdate, PursuitStateEnd);
            var lookAround = sb.CreateState(WatchmanBoardObjectBehaviorState.LookAround, LookAroundStateBegin, LookAroundStateUpdate, LookAroundStateEnd);
            sb.AddTransition(idle, patrol, () => _internalStateData.Route.Defined, act);
            sb.AddTransition(idle, lookAround, () => !_internalStateData.Route.Defined, act);
            sb.AddTransition(patrol, pursuit, () => _internalStateData.LastSpottedPlayerInfo.HasValue, act);
            sb.AddTransition(pursuit, lookAround, () => !_internalStateData.LastSpottedPlayerInfo.HasValue, act);
            sb.AddTransition(lookAround, pursuit, () => _internalStateData.LastSpottedPlayerInfo.HasValue, act);
            _internalStateMachine = sb.GetStateMachine();
            if (run) { _internalStateMachine.Run(); }
        }

        /// <summary>
        /// Turns once on entry. The turn goes to the side Pursuit chose, or to Left when nothing
        /// set it, for example when arriving from Idle without a route.
        /// </summary>
        private void LookAroundStateBegin()
        {
            _internalStateData.LookAroundTimer = 0f;
            if (_internalStateData.LookAroundRotation == 0)
            {
                _internalStateData.LookAroundRotation = (int)Rotation.Left;
            }
            FacingDirection.ChangeBy(_internalStateData.LookAroundRotation);
            BW.ValidateFacingDirection(FacingDirection.Value);
        }

        /// <summary>
        /// Searches along the current facing on each call and turns again once the timer passes the
        /// interval.
        /// </summary>
        private void LookAroundStateUpdate()
        {
            if (_internalStateData.LookAroundTimer >= LookAroundTurnInterval)
            {
                // Keeps the overshoot: a timer of 1.6 becomes 0.1, so turns average one per 1.5
                // seconds of counted time.
                _internalStateData.LookAroundTimer %= LookAroundTurnInterval;
                FacingDirection.ChangeBy(_internalStateData.LookAroundRotation);
                BW.ValidateFacingDirection(FacingDirection.Value);
                _goblinBoardObjectAudioBehavior.PlayLookAround();
            }
            SearchPlayer(FacingDirection.Value);
            // Calls that Reverse triggers between ticks also add 0.2 here.
            _internalStateData.LookAroundTimer += InternalUpdateDeltaTime;
        }

        private void LookAroundStateEnd()
        {
            // Cleared so the next look-around defaults to Left unless Pursuit picks a side first.
            _internalStateData.LookAroundRotation = 0;
        }

        private void PursuitStateBegin()
        {
            // Clears any "reached" flag left over from patrol, so Pursuit does not treat the old
            // target as the spotted position on its first update.
            _routedEnemyPositionController.NextPositionReached = false;
            if (!_movingBoardObjectBehavior.IsInMovingState)
            {
                _movingBoardObjectBehavior.EnableMovingState(FacingDirection.Value);
            }
            _goblinBoardObjectAudioBehavior.PlayPursuit();
        }

        /// <summary>
        /// Handles a reversal first, then searches, so a fresh sighting can replace the target
        /// before Pursuit moves toward it.
        /// </summary>
        private void PursuitStateUpdate()
        {
            if (_internalStateData.ReverseCollisionGameObject != null)
            {
                // The new target is one cell behind. For example, at (3,5) facing (1,0) with a
                // cell size of 1, the target becomes (2,5) and the facing becomes (-1,0). The
                // player reference from the previous sighting is kept.
                var pos = (Vector2)Transform.position - FacingDirection.Value * BW.BoardObjectWorldSize;
                pos = BW.SnapWorldPosition(pos);
                _internalStateData.LastSpottedPlayerInfo = new SpottedPlayerInfo(pos, _internalStateData.LastSpottedPlayerInfo.Value.PlayerBoardObject);
                FacingDirection.ChangeTo((pos - (Vector2)Transform.position).normalized);
                _movingBoardObjectBehavior.EnableMovingState(FacingDirection.Value);
                _internalStateData.ReverseCollisionGameObject = null;
            }
            BW.ValidateFacingDirection(FacingDirection.Value);
            SearchPlayer(FacingDirection.Value);
            Pursuit();
        }

        private void PursuitStateEnd()
        {

        }

        /// <summary>
        /// Resyncs the current route step to the goblin's actual position before heading to the
        /// next point.
        /// </summary>
        private void PatrolStateBegin()
        {
            if (_internalStateData.Route.Defined)
            {
                _internalStateData.Route.SetCurrentStepByPosition(Position);
            }
            _routedEnemyPositionController.SetNextPositionFromRoute(_patrolSpeed);
        }

        private void PatrolStateUpdate()
        {
            // Reversing the route and taking its next step sends the goblin back along the path it
            // came from.
            if (_internalStateData.ReverseCollisionGameObject != null)
            {
                _internalStateData.Route.Revert();
                Vector2 nextPos = _internalStateData.Route.GetNextStep();
                _routedEnemyPositionController.SetNextPosition(nextPos, _patrolSpeed);
                _internalStateData.ReverseCollisionGameObject = null;
            }
            SearchPlayer(FacingDirection.Value);
            Patrol();
        }

        /// <summary>
        /// Looks only along one board line, and casts a ray exactly as long as the distance to the
        /// player. Hits are taken nearest first, excluding the goblin's own collider. The first hit
        /// carrying PlayerGroupingProperty records a sighting, the first obstacle ends the search,
        /// and hits that lack board components or grouping properties are skipped.
        /// </summary>
        private void SearchPlayer(Vector2 direction)
        {
            var playerBoardObjectBehavior = PlayerBoardObjectBehaviorGetter();
            if (playerBoardObjectBehavior == null) { return; }
            var inFieldLine = BW.InFieldLine(Transform.position, direction, playerBoardObjectBehavior.transform.position);
            if (!inFieldLine) { return; }
            var hitInfos = Physics2D.RaycastAll(Transform.position, direction,
                (playerBoardObjectBehavior.transform.position - Transform.position).magnitude);
            if (hitInfos.Length == 0) { return; }

            IEnumerable<RaycastHit2D> hitInfosFiltered = hitInfos;
            hitInfosFiltered = WhereColliderGameObjectIsNot(hitInfosFiltered, gameObject);
            hitInfosFiltered = OrderByDistanceFromWatchman(hitInfosFiltered);
            foreach (var hitInfo in hitInfosFiltered)
            {
                var triggeredBoardObject = hitInfo.collider.gameObject.GetComponent<IBoardObject>();
                if (triggeredBoardObject == null) { continue; }
                var groupingPropertiesOwner = hitInfo.collider.gameObject.GetComponent<IGroupingPropertiesOwner>();
                if (groupingPropertiesOwner == null) { continue; }
                if (groupingPropertiesOwner.GroupingProperties == null) { continue; }
                if (groupingPropertiesOwner.GroupingProperties.Has<PlayerGroupingProperty>())
                {
                    var position = EvaluatePlayerSpottedPosition(triggeredBoardObject.Behavior.transform.position);
                    // An unchanged spotted position leaves the existing record untouched.
                    if (!_internalStateData.LastSpottedPlayerInfo.HasValue || _internalStateData.LastSpottedPlayerInfo.Value.Position != position)
                    {
                        _internalStateData.LastSpottedPlayerInfo = new SpottedPlayerInfo(position, triggeredBoardObject);
                    }
                    break;
                }
                // An obstacle nearer than the player blocks line of sight.
                if (NeedsToReverse(groupingPropertiesOwner.GroupingProperties, TriggeredGameObjectLifeState.Added)) { break; }
            }
        }

        /// <summary>
        /// Lazily yields every hit whose collider belongs to a different GameObject.
        /// </summary>
        private IEnumerable<RaycastHit2D> WhereColliderGameObjectIsNot(IEnumerable<RaycastHit2D> source, GameObject excludedGameObject)
        {
            foreach (var raycastHit2d in source)
            {
                if (!raycastHit2d.collider.gameObject.Equals(excludedGameObject))
                {
                    yield return raycastHit2d;
                }
            }
        }

        /// <summary>
        /// Sorts by the squared distance from the goblin to each hit point, so the loop in
        /// SearchPlayer sees the nearest collider first.
        /// </summary>
        private IEnumerable<RaycastHit2D> OrderByDistanceFromWatchman(IEnumerable<RaycastHit2D> source)
        {
            var list = new List<RaycastHit2D>(source);
            list.Sort((lhs, rhs) => SqrMagnituedOfDistanceFromWatchman(lhs).CompareTo(SqrMagnituedOfDistanceFromWatchman(rhs)));
            return list;
        }

        /// <summary>
        /// Squared distance gives the same order as true distance without a square root.
        /// </summary>
        private float SqrMagnituedOfDistanceFromWatchman(RaycastHit2D rhc)
        {
            return (rhc.point - (Vector2)Transform.position).sqrMagnitude;
        }

        /// <summary>
        /// Snaps the player's position, then keeps the goblin's own coordinate on the other axis.
        /// For example, a goblin at (2,4) facing up with the player snapped to (3,7) gets the
        /// target (2,7). A diagonal or zero facing returns Vector2.zero.
        /// </summary>
        protected virtual Vector2 EvaluatePlayerSpottedPosition(Vector2 playerPosition)
        {
            playerPosition = BW.SnapWorldPosition(playerPosition);
            if (BW.DirectionIsVertical(FacingDirection.Value)) { return new Vector2(Transform.position.x, playerPosition.y); }
            if (BW.DirectionIsHorizontal(FacingDirection.Value)) { return new Vector2(playerPosition.x, Transform.position.y); }
            return Vector2.zero;
        }

        private void Patrol()
        {
            // Advances to the next route step only after the controller reports the current one
            // reached.
            if (_routedEnemyPositionController.NextPositionReached)
            {
                _internalStateData.Route.MoveNext();
                _routedEnemyPositionController.SetNextPositionFromRoute(_patrolSpeed);
            }
        }

        /// <summary>
        /// While a target exists, it is re-sent each tick at pursuit speed. On arrival, the turn
        /// side is set by whether the player now lies to the right of the facing. Clearing the
        /// target then lets the state machine move to LookAround.
        /// </summary>
        private void Pursuit()
        {
            if (_internalStateData.LastSpottedPlayerInfo.HasValue)
            {
                if (_routedEnemyPositionController.NextPositionReached)
                {
                    _internalStateData.LookAroundRotation =
                        BW.IsOnRight(base.transform.position, FacingDirection.Value, _internalStateData.LastSpottedPlayerInfo.Value.PlayerBoardObject.Behavior.transform.position)
                            ? (int)Rotation.Right : (int)Rotation.Left;
                    _internalStateData.LastSpottedPlayerInfo = null;
                    return;
                }
                _routedEnemyPositionController.SetNextPosition(_internalStateData.LastSpottedPlayerInfo.Value.Position, _pursuitSpeed);
            }
        }

        /// <summary>
        /// Defines how other objects see the goblin: solid, movable, a non-ghost creature that
        /// kills with ClashWithCreature, and damage taken from Level. Level is already set by
        /// InitializeAfterInstantiate when Start runs this.
        /// </summary>
        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new SolidGroupingProperty());
            GroupingProperties.Add(new MovableGroupingProperty { MovingBoardObjectBehavior = _movingBoardObjectBehavior });
            GroupingProperties.Add(new CreatureGroupingProperty { IsGhost = false, IsHovering = false });
            GroupingProperties.Add(new DeathTypeProviderGroupingProperty(DeathType.ClashWithCreature));
            GroupingProperties.Add(new DeathDamageProviderGroupingProperty(Level));
        }

        /// <summary>
        /// All three event kinds share one handler, and the handler component polls at the same
        /// 0.2-second period.
        /// </summary>
        private void InitializeTriggeredGameObjectHandlerBehavior()
        {
            var triggeredGameObjectHandler = EnemyTriggeredGameObjectHandlerFactory.Create();
            triggeredGameObjectHandler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectUpdated += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            triggeredGameObjectHandler.GameObjectRemoved += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(triggeredGameObjectHandler, InternalUpdateDeltaTime);
        }

        public Vector2[] RouteVector { get { return _internalStateData.Route.OriginalRouteVector; } }

        /// <summary>
        /// Re-aligns the current step with the goblin's position when the new route is defined. It
        /// does not change the current state or recreate the position controller.
        /// </summary>
        public void SetRoute(Vector2[] route)
        {
            _internalStateData.Route.Set(route);
            if (_internalStateData.Route.Defined)
            {
                _internalStateData.Route.SetCurrentStepByPosition(Position);
            }
        }

        /// <summary>
        /// Only the patrol speed changes; the pursuit speed keeps the value computed at
        /// initialization.
        /// </summary>
        public float Speed { get { return _patrolSpeed; } set { _patrolSpeed = value; } }

        public string Guid { get; set; }

        public int Level { get; set; }
    }
}
