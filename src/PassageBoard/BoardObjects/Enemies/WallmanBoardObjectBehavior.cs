/*
 * Drives a wall-following enemy on the passage board. A small state machine (Initializing, then
 * Checking and Moving in turn) is stepped from SyncUpdate. In Checking it marks, every few physics
 * steps, which surrounding board cells hold a wall or solid object, and picks a one-cell step
 * along that contact; TurnDirection decides which way the search turns first. Moving gives the
 * step to an EnemyPositionController, which FixedUpdate advances until the target cell is reached.
 * Triggered objects can kill it through CreatureLifeManager, or make it reverse heading and
 * TurnDirection mid-step. TurnDirection also selects the sprite set that LateUpdate swaps onto the
 * body renderer.
 */
using System;
using System.Collections.Generic;

using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.ReactionDetectors;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.Readiness;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using Passage.Assets.Scripts.ResourcesLoading;
using Passage.Assets.Scripts.PassageBoard.Sound;
using Passage.Assets.Scripts.StateMachine;
using Passage.Assets.Scripts.Mathematics;

using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies
{
    public class WallmanBoardObjectBehavior : BoardObjectBehavior<WallmanBoardObjectDescriptor>, ISpeedPropertyOwner,
        ISyncUpdatable, IUpgradableObject, ICreatureLifeManagable
    {
        /// <summary>
        /// Resource folder passed to SpritesSource.GetAll in LateUpdate to look up replacement body
        /// sprites.
        /// </summary>
        private const string PassageBoardSpritesPath = "Sprites/PassageBoard";
        /// <summary>
        /// Prefix used while TurnDirection is 1; Name reports "wallman_left" for the same value.
        /// </summary>
        private const string WallmanCcwSpritePrefix = "wallmanl";
        /// <summary>
        /// Prefix used while TurnDirection is -1; it must match the other prefix in length, because
        /// LateUpdate strips WallmanSpritePrefixLength characters whichever set is current.
        /// </summary>
        private const string WallmanCwSpritePrefix = "wallmanr";

        /// <summary>
        /// Taken from the Ccw prefix in the static constructor and used to cut either prefix off a
        /// sprite name.
        /// </summary>
        private static readonly int WallmanSpritePrefixLength;

        /// <summary>
        /// Seconds between neighbor checks, 0.1 from the static constructor; Start turns it into a
        /// count of physics steps for _checkingSignal.
        /// </summary>
        private static readonly float CheckingDeltaTime;

        #region Data

        /// <summary>
        /// Null until assigned, in which case TurnDirection reads as 1.
        /// </summary>
        private int? _turnDirection;
        /// <summary>
        /// Null until assigned, in which case Speed reads as 1.
        /// </summary>
        private float? _speed;

        /// <summary>
        /// Handed to CreatureLifeManager in Start.
        /// </summary>
        public GameObject DebrisPrefab;

        #endregion

        #region External data

        private Func<PlayerBoardObjectBehavior> _playerBoardObjectBehaviorGetter;

        #endregion

        #region Components

        /// <summary>
        /// Child probe whose triggered objects are read on each check to find occupied neighbor
        /// cells.
        /// </summary>
        private ProbeBehavior _probe;
        private MovingBoardObjectBehavior _movingBoardObjectBehavior;
        private WallmanBoardObjectAudioBehaviour _wallmanBoardObjectAudioBehavior;
        /// <summary>
        /// Added at runtime by InitializeTriggeredGameObjectHandlerBehavior rather than found on
        /// the object.
        /// </summary>
        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;

        private CreatureBoardObjectDisplayBehavior _creatureBoardObjectDisplayBehavior;
        private WallmanBoardObjectDisplayBehavior _displayBehavior;

        #endregion

        #region Internal state

        /// <summary>
        /// Flags and step endpoints shared by the state callbacks, the transition conditions and
        /// Reverse.
        /// </summary>
        private InternalStateData _internalStateData;
        private StateMachine.StateMachine _internalStateMachine;

        /// <summary>
        /// Moves the object toward the cell set by SetupMoving; advanced in PositionFixedUpdate.
        /// </summary>
        private EnemyPositionController _enemyPositionController;
        /// <summary>
        /// Throttles CheckingStateUpdate and is reset on each entry to Checking.
        /// </summary>
        private PeriodicSignal _checkingSignal;

        #endregion

        #region Others

        private CreatureLifeManager _lifeManager;

        #endregion

        #region Unity view 

        public SpriteRenderer EyesSpriteRenderer;
        public SpriteRenderer BodySpriteRenderer;

        /// <summary>
        /// Start overwrites this with the Animator on this GameObject, so any inspector value is
        /// replaced.
        /// </summary>
        public Animator EyesAnimator;
        public Animator BodyAnimator;

        #endregion

        #region Runtime data

        /// <summary>
        /// Current sprite-set prefix, chosen from TurnDirection by SetSpritePrefix.
        /// </summary>
        private string _spritePrefix;

        #endregion

        public WallmanBoardObjectBehavior() {

        }

        /// <summary>
        /// Sign applied to every direction-index step in the move search, 1 or -1 and 1 by default;
        /// Reverse flips it.
        /// </summary>
        public int TurnDirection {
            get {
                return _turnDirection != null ? _turnDirection.Value : 1;
            }
            set {
                if((value != 1) && (value != -1)) {
                    throw new ArgumentOutOfRangeException("Turn direction has to be -1 or 1.");
                }
                _turnDirection = value;
            }
        }

        /// <summary>
        /// Passed to the position controller for each step; zero and negative values throw because
        /// anything below Mathf.Epsilon is rejected.
        /// </summary>
        public float Speed {
            get {
                return _speed != null ? _speed.Value : 1;
            }
            set {
                if(value < Mathf.Epsilon) {
                    throw new ArgumentOutOfRangeException("Speed has to be greater than 0.");
                }
                _speed = value;
            }
        }

        #region External data

        public Func<PlayerBoardObjectBehavior> PlayerBoardObjectBehaviorGetter {
            get {
                return _playerBoardObjectBehaviorGetter;
            }
            set {
                if(value == null) {
                    throw new ArgumentNullException("PlayerBoardObjectBehaviorGetter cannot be null reference.");
                }
                _playerBoardObjectBehaviorGetter = value;
            }
        }

        #endregion

        private bool IsAlive { get; set; }

        /// <summary>
        /// Order matters: the moving component is fetched before the grouping properties, which
        /// keep it, and before the position controller; display components are fetched before the
        /// facing handler and life manager use them; SyncUpdater registration comes last so
        /// SyncUpdate never sees unset fields.
        /// </summary>
        protected override void Start() {
            base.Start();

            SetSpritePrefix();

            _probe = GetComponentInChildren<ProbeBehavior>();
            _movingBoardObjectBehavior = GetComponent<MovingBoardObjectBehavior>();
            _wallmanBoardObjectAudioBehavior = GetComponent<WallmanBoardObjectAudioBehaviour>();

            _wallmanBoardObjectAudioBehavior.PlayRandomWalkingLoop();

            EyesAnimator = GetComponent<Animator>();

            InitializeGroupingProperties();
            InitializeTriggeredGameObjectHandlerBehavior();
            InitializeInternalStateData();
            // Passing true starts the machine at once; Initializing only sets the flag that lets
            // it move on to Checking.
            InitializeStateMachine(true);

            _enemyPositionController = new EnemyPositionController(_movingBoardObjectBehavior, FacingDirection);

            _creatureBoardObjectDisplayBehavior = GetComponentInChildren<CreatureBoardObjectDisplayBehavior>();
            _displayBehavior = GetComponentInChildren<WallmanBoardObjectDisplayBehavior>();
            _displayBehavior.SetTurnDirection(TurnDirection);

            FacingDirection.Changed += FacingDirection_Changed;
            DisplaySetFacingDirectionWithForcedStop();

            _lifeManager = new CreatureLifeManager(this, _creatureBoardObjectDisplayBehavior, DebrisPrefab);
            // Check period in physics steps, rounded up; with a fixedDeltaTime of 0.04 s this is
            // ceil(0.1 / 0.04) = ceil(2.5) = 3.
            _checkingSignal = new PeriodicSignal(Mathf.CeilToInt(CheckingDeltaTime / Time.fixedDeltaTime));

            // Paired with the Unregister call in OnDestroy.
            SyncUpdater.Register(this);
        }

        /// <summary>
        /// Only position updates stop while board objects are inactive; the state machine is
        /// stepped from SyncUpdate.
        /// </summary>
        private void FixedUpdate() {
            if(BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive) {
                return;
            }

            PositionFixedUpdate();
        }

        /// <summary>
        /// Runs after the animators each frame. It takes the body sprite name the animation chose,
        /// replaces its first WallmanSpritePrefixLength characters with the current prefix and
        /// assigns the sprite of that name, so one animation serves both turn directions. For
        /// example, a name starting wallmanl becomes the same name starting wallmanr when
        /// TurnDirection is -1. If no such sprite exists, the animator's sprite stays.
        /// </summary>
        private void LateUpdate() {
            if(BodySpriteRenderer.sprite != null) {
                string spriteName = BodySpriteRenderer.sprite.name;
                spriteName = spriteName.Substring(WallmanSpritePrefixLength);
                spriteName = _spritePrefix + spriteName;

                IDictionary<string, Sprite> sprites = SpritesSource.GetAll(PassageBoardSpritesPath);
                Sprite newSprite;
                if(sprites.TryGetValue(spriteName, out newSprite)) {
                    BodySpriteRenderer.sprite = newSprite;
                }
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();

            SyncUpdater.Unregister(this);
        }

        #region Event handling

        /// <summary>
        /// Added, updated and removed notifications all land here. Death is checked first and only
        /// while alive; deathType is filled through the callback that NeedsToDie passes on. A
        /// Reverse can happen only when no death was requested and a step is under way.
        /// </summary>
        private void _triggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender, EventArgs<ITriggeredGameObject> e) {
            IGroupingProperties triggeredGameObjectGroupingProperties =
                GroupingPropertiesResolver.Instance.Resolve(e.Data);

            DeathType deathType = DeathType.None;
            if(_lifeManager.IsAlive && NeedsToDie(triggeredGameObjectGroupingProperties, e.Data.LifeState,
                dtgp => { deathType = dtgp.DeathType; })) {
                _lifeManager.RequestDeath(deathType);
            }
            else if(_internalStateData.MoveInProgress && NeedsToRevert(triggeredGameObjectGroupingProperties, e.Data.LifeState, e.Data.GameObject)) {
                Reverse();
            }
        }

        private void FacingDirection_Changed(object sender, EventArgs<IFacingDirection> e) {
            DisplaySetFacingDirection();
        }

        #endregion

        #region BoardObjectBehavior

        /// <summary>
        /// Turn direction 1 maps to wallman_left, matching the wallmanl sprite prefix.
        /// </summary>
        public override string Name {
            get {
                return TurnDirection == 1 ? "wallman_left" : "wallman_right";
            }
        }

        public override BoardObjectTypeId TypeId {
            get {
                return BoardObjectTypeId.Wallman;
            }
        }

        /// <summary>
        /// TurnDirection survives a reload, so the sprite prefix and trail direction are refreshed
        /// from it.
        /// </summary>
        public override void Reload() {
            base.Reload();

            SetSpritePrefix();
            _displayBehavior.SetTurnDirection(TurnDirection);
        }

        /// <summary>
        /// Values go through the checked setters, so a descriptor with a turn direction other than
        /// ±1 or a speed below Mathf.Epsilon throws here.
        /// </summary>
        public override void InitializeAfterInstantiate(WallmanBoardObjectDescriptor initializationData) {
            base.InitializeAfterInstantiate(initializationData);

            TurnDirection = initializationData.TurnDirection;
            Speed = initializationData.Speed;
            Guid = initializationData.Guid;
            Level = initializationData.Level;
        }

        #endregion

        #region ISyncUpdatable implementation

        /// <summary>
        /// The life manager is updated before the state machine in every sync step.
        /// </summary>
        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo) {
            _lifeManager.Update();
            _internalStateMachine.Update();
        }

        #endregion

        #region Other methods

        private void SetSpritePrefix() {
            _spritePrefix = TurnDirection == 1 ? WallmanCcwSpritePrefix : WallmanCwSpritePrefix;
        }

        /// <summary>
        /// MoveDirection starts at zero, so the Checking-to-Moving transition cannot fire before a
        /// check has set a direction.
        /// </summary>
        private void InitializeInternalStateData() {
            _internalStateData = new InternalStateData();
            _internalStateData.MoveDirection = Int32Vector2.Zero;
        }

        // Initializing -> Checking <-> Moving state machine.
        private void InitializeStateMachine(bool run) {
            // No action runs on transitions; each state only has begin and update callbacks.
            Action<State, Transition> transitionAction = null;
            StateMachineBuilder builder = new StateMachineBuilder(new TransitionFactory());

            State initializingState = builder.CreateState("Initializing", null, InitializingStateUpdate, null);
            State checkingState = builder.CreateState("Checking", CheckingStateBegin, CheckingStateUpdate, null);
            State movingState = builder.CreateState("Moving", MovingStateBegin, MovingStateUpdate, null);

            // Checking leaves only with a nonzero MoveDirection; Moving returns once
            // MovingStateUpdate or a new step clears MoveInProgress.
            builder.AddTransition(initializingState, checkingState, () => _internalStateData.Initialized, transitionAction);
            builder.AddTransition(checkingState, movingState, () => _internalStateData.MoveDirection != Int32Vector2.Zero, transitionAction);
            builder.AddTransition(movingState, checkingState, () => !_internalStateData.MoveInProgress, transitionAction);

            _internalStateMachine = builder.GetStateMachine();
            if(run) {
                _internalStateMachine.Run();
            }
        }

        /// <summary>
        /// Sets the only condition that Initializing waits on.
        /// </summary>
        private void InitializingStateUpdate() {
            _internalStateData.Initialized = true;
        }

        /// <summary>
        /// Restarts the period counter on every entry to Checking.
        /// </summary>
        private void CheckingStateBegin() {
            _checkingSignal.Reset(false);
        }

        /// <summary>
        /// Acts only when the periodic signal fires. With no occupied neighbor it keeps going in
        /// the facing direction; otherwise it searches for a step along the touched cells. A zero
        /// result means no free cell touches an occupied one, so the machine stays in Checking and
        /// the eyes are stopped.
        /// </summary>
        private void CheckingStateUpdate() {
            if(_checkingSignal.Check() == false) {
                return;
            }

            WallmanNeighborFieldInfo[] neighborFieldInfos = CalculateNeighborFieldInfos();
            Int32Vector2 moveDirection;
            if(AllNeighborFieldsAreEmpty(neighborFieldInfos)) {
                moveDirection = FacingDirection.GetValueAsInt32Vector2();
                _internalStateData.WasTouchingWallAtLastCheck = false;
            }
            else {
                moveDirection = CalculateMoveDirection(neighborFieldInfos);
                _internalStateData.WasTouchingWallAtLastCheck = true;
            }

            _internalStateData.MoveDirection = moveDirection;

            if(moveDirection == Int32Vector2.Zero) {
                EyesAnimator.SetInteger("SpeedLevel", 0);
                EyesAnimator.SetTrigger("ForcedStop");
            }
        }

        /// <summary>
        /// Facing is changed first because SetupMoving reads it for the moving state, the eye
        /// animation and the target, which is one cell from the current board cell.
        /// </summary>
        private void MovingStateBegin() {
            FacingDirection.ChangeTo(Int32Vector2.ToVector2(_internalStateData.MoveDirection));

            Int32Vector2 movingFrom = BW.WorldPositionToBoardPosition(Position);
            Int32Vector2 movingTo = movingFrom + FacingDirection.GetValueAsInt32Vector2();

            SetupMoving(movingFrom, movingTo);
        }

        /// <summary>
        /// Only flags completion; the transition back to Checking follows from MoveInProgress being
        /// false.
        /// </summary>
        private void MovingStateUpdate() {
            if(_enemyPositionController.NextPositionReached) {
                _internalStateData.MoveInProgress = false;
            }
        }

        /// <summary>
        /// Runs mid-step when something blocks the cell ahead. It flips TurnDirection, turns facing
        /// by half the direction ring to the opposite direction, and retargets the step from
        /// MovingTo back to MovingFrom, so the object returns to the cell it left. The body
        /// animator gets FlipRL when the new turn direction is 1 and FlipLR otherwise.
        /// </summary>
        private void Reverse() {
            TurnDirection *= -1;

            FacingDirection.ChangeBy(Int32Vector2.Directions.Length / 2);

            SetupMoving(_internalStateData.MovingTo, _internalStateData.MovingFrom);

            if(TurnDirection == 1) {
                BodyAnimator.SetTrigger("FlipRL");
            }
            else {
                BodyAnimator.SetTrigger("FlipLR");
            }

            _displayBehavior.SetTurnDirection(TurnDirection);
        }

        /// <summary>
        /// Shared by MovingStateBegin and Reverse. An active moving state is disabled first so
        /// EnableMovingState starts again with the current facing. The prefix is refreshed because
        /// Reverse may have changed TurnDirection. BaseDirectionIndex is the direction index
        /// halved, e.g. 6 gives 3.
        /// </summary>
        private void SetupMoving(Int32Vector2 movingFrom, Int32Vector2 movingTo) {
            _internalStateData.MoveInProgress = true;
            _internalStateData.MovingFrom = movingFrom;
            _internalStateData.MovingTo = movingTo;

            if(_movingBoardObjectBehavior.IsInMovingState) {
                _movingBoardObjectBehavior.DisableMovingState();
            }

            _movingBoardObjectBehavior.EnableMovingState(FacingDirection);

            _enemyPositionController.SetNextPosition(BW.BoardPositionToWorldPosition(_internalStateData.MovingTo), Speed);

            SetSpritePrefix();

            EyesAnimator.SetInteger("SpeedLevel", 1);
            EyesAnimator.SetInteger("BaseDirectionIndex", FacingDirection.GetValueAsDirectionIndex() / 2);
        }

        // Move direction
        private Int32Vector2 CalculateMoveDirection(WallmanNeighborFieldInfo[] neighborFieldInfos) {
            // Two stages: find the direction opposite the first occupied neighbor met when
            // sweeping from behind, then test candidate steps around it.
            int facingDirectionIndexOffset = CalculateFirstTouchFacingDirectionIndexOffset(neighborFieldInfos);
            return CalculateMoveDirection(neighborFieldInfos, facingDirectionIndexOffset);
        }

        /// <summary>
        /// A -1 from the index search means no candidate qualified; it becomes a zero direction,
        /// which stops the object.
        /// </summary>
        private Int32Vector2 CalculateMoveDirection(WallmanNeighborFieldInfo[] neighborFieldInfos, int facingDirectionIndexOffset) {
            int moveDirectionIndex = CalculateMoveDirectionIndex(neighborFieldInfos, facingDirectionIndexOffset);
            if(moveDirectionIndex == -1) {
                return Int32Vector2.Zero;
            }
            return Int32Vector2.Directions[moveDirectionIndex];
        }

        /// <summary>
        /// Tries one candidate per base direction: offset + 2·TurnDirection, offset, offset −
        /// 2·TurnDirection, then offset − 4·TurnDirection, each wrapped into the ring. With eight
        /// directions, offset 0 and TurnDirection 1 the order is 2, 0, 6, 4. A candidate wins when
        /// its own cell is free and some cell within two index steps of it on either side is
        /// occupied, so the step keeps contact with something. Returns -1 when none qualifies.
        /// </summary>
        private int CalculateMoveDirectionIndex(WallmanNeighborFieldInfo[] neighborFieldInfos, int facingDirectionIndexOffset) {
            for(int i = 0; i < Int32Vector2.BaseDirections.Length; i++) {
                int directionIndex = facingDirectionIndexOffset + 2 * TurnDirection * (1 - i);
                directionIndex = Math1D.IndexModulo(directionIndex, Int32Vector2.Directions.Length);
                WallmanNeighborFieldInfo neighborFieldInfo = neighborFieldInfos[directionIndex];
                
                if(neighborFieldInfo.IsOccupied == false) {
                    // Offsets −2 to 2, skipping the candidate itself.
                    for(int j = -2; j <= 2; j++) {
                        if(j == 0) {
                            continue;
                        }

                        int neighborDirectionIndex = Math1D.IndexModulo(directionIndex + j, Int32Vector2.Directions.Length);
                        WallmanNeighborFieldInfo neighborNeighborFieldInfo = neighborFieldInfos[neighborDirectionIndex];
                        if(neighborNeighborFieldInfo.IsOccupied) {
                            return directionIndex;
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Sweeps every neighbor, starting directly behind the facing direction (facing index plus
        /// half the ring) and stepping by −TurnDirection, and takes the first occupied one. An
        /// odd-index hit is shifted by TurnDirection, and the opposite of the result is returned.
        /// With eight directions, facing 0 and TurnDirection 1 the sweep visits 4, 3, 2, 1, 0, 7,
        /// 6, 5; a first hit at 3 becomes 4, and (4 + 4) mod 8 = 0. CheckingStateUpdate calls this
        /// only when some neighbor is occupied.
        /// </summary>
        private int CalculateFirstTouchFacingDirectionIndexOffset(WallmanNeighborFieldInfo[] neighborFieldInfos) {
            int startIndex = FacingDirection.GetValueAsDirectionIndex() + neighborFieldInfos.Length / 2;

            bool neighborFieldInfoIsOccupied = false;
            int neighborFieldInfoIndex = 0;
            for(int offset = 0; offset < neighborFieldInfos.Length; offset++) {
                int directionIndex = startIndex - TurnDirection * offset;
                directionIndex = Math1D.IndexModulo(directionIndex, neighborFieldInfos.Length);

                WallmanNeighborFieldInfo neighborFieldInfo = neighborFieldInfos[directionIndex];
                if(neighborFieldInfo.IsOccupied) {
                    neighborFieldInfoIsOccupied = true;
                    neighborFieldInfoIndex = directionIndex;
                    break;
                }
            }

            if(neighborFieldInfoIsOccupied == false) {
                // This will happen when the wallman is actually not touching any wall / border.
                throw new ArgumentException("neighborFieldInfos");
            }

            if(neighborFieldInfoIndex % 2 == 1) {
                neighborFieldInfoIndex += TurnDirection;
            }

            return Math1D.IndexModulo(neighborFieldInfoIndex + Int32Vector2.Directions.Length / 2, Int32Vector2.Directions.Length);
        }

        // Neighbor field info

        private WallmanNeighborFieldInfo[] CalculateNeighborFieldInfos() {
            // One entry per direction, in Int32Vector2.Directions order, for the cells around the
            // object's current board cell.
            WallmanNeighborFieldInfo[] neighborFieldInfos = new WallmanNeighborFieldInfo[Int32Vector2.Directions.Length];

            Int32Vector2 bPosition = BW.WorldPositionToBoardPosition(Position);

            TriggeredGameObjectsIterator triggeredGameObjects = _probe.TriggeredGameObjects;

            // The probe's objects are copied once into a list so every direction scans the same
            // snapshot and NeighborFieldIsOccupied can drop matched entries from it.
            List<ITriggeredGameObject> someTriggeredGameObjects = new List<ITriggeredGameObject>();
            while(triggeredGameObjects.MoveNext()) {
                someTriggeredGameObjects.Add(triggeredGameObjects.Current);
            }

            for(int i = 0; i < Int32Vector2.Directions.Length; i++) {
                Int32Vector2 bNeighboringPosition = bPosition + Int32Vector2.Directions[i];

                bool isOccupied = NeighborFieldIsOccupied(someTriggeredGameObjects, bNeighboringPosition);

                neighborFieldInfos[i] = new WallmanNeighborFieldInfo(isOccupied);
            }

            return neighborFieldInfos;
        }

        /// <summary>
        /// A board wall decides at once. Otherwise a triggered board object whose position maps to
        /// that cell counts when NeedsToStickTo accepts it; non-board objects are skipped. A
        /// matched entry is removed from the shared list, so later directions scan fewer objects.
        /// </summary>
        private bool NeighborFieldIsOccupied(IList<ITriggeredGameObject> triggeredGameObjects, Int32Vector2 bNeighboringPosition) {
            if(PassageBoardInfo.Current.HasWallAt(bNeighboringPosition)) {
                return true;
            }

            for(int i = 0; i < triggeredGameObjects.Count; i++) {
                ITriggeredGameObject triggeredGameObject = triggeredGameObjects[i];

                IBoardObject triggeredGameObjectAsBoardObject = triggeredGameObject.AsBoardObject();
                if(triggeredGameObjectAsBoardObject == null) {
                    continue;
                }

                Int32Vector2 triggeredGameObjectBPosition = BW.WorldPositionToBoardPosition(triggeredGameObjectAsBoardObject.Position);

                if(triggeredGameObjectBPosition == bNeighboringPosition) {
                    IGroupingProperties triggeredGameObjectGroupingProperties = GroupingPropertiesResolver.Instance.Resolve(triggeredGameObject);

                    if(NeedsToStickTo(triggeredGameObjectGroupingProperties)){
                        triggeredGameObjects.RemoveAt(i);
                        return true;
                    }
                }
            }

            return false;
        }

        private bool AllNeighborFieldsAreEmpty(WallmanNeighborFieldInfo[] neighborFieldInfos) {
            foreach(WallmanNeighborFieldInfo neighborFieldInfo in neighborFieldInfos) {
                if(neighborFieldInfo.IsOccupied) {
                    return false;
                }
            }

            return true;
        }

        // Game events

        private bool NeedsToStickTo(IGroupingProperties groupingProperties) {
            // Treated as wall: solid objects that are not creatures, excluding pushables whose
            // InHole is set.
            return (groupingProperties.Has<SolidGroupingProperty>() &&
                    !groupingProperties.Has<CreatureGroupingProperty>() &&
                    !groupingProperties.Has<PushableGroupingProperty>(
                        pgp => { return pgp.InHole; }));
        }

        /// <summary>
        /// Only newly added objects in front of the current facing cause a reversal, and only if
        /// they are a non-ghost creature, a striped projectile blocking at this object's board
        /// cell, or a solid that is not a pushable in a hole. Unlike NeedsToStickTo, solid
        /// creatures count here.
        /// </summary>
        private bool NeedsToRevert(IGroupingProperties groupingProperties, TriggeredGameObjectLifeState triggeredGameObjectLifeState, GameObject triggeredGameObject) {
            return (triggeredGameObjectLifeState == TriggeredGameObjectLifeState.Added)
                   && BW.IsInFront(Transform.position, FacingDirection.Value, triggeredGameObject.transform.position)
                   && (groupingProperties.Has<CreatureGroupingProperty>(cgp => { return !cgp.IsGhost; } ) ||
                        groupingProperties.Has<StripedProjectileGroupingProperty>(
                            spgp => { return spgp.BlocksAt(BW.WorldPositionToBoardPosition(Position)); }) ||
                        (groupingProperties.Has<SolidGroupingProperty>() &&
                         !groupingProperties.Has<PushableGroupingProperty>(
                             pgp => { return pgp.InHole; })));
        }

        private bool NeedsToDie(IGroupingProperties groupingProperties, TriggeredGameObjectLifeState triggeredGameObjectLifeState, Action<DeathTypeProviderGroupingProperty> deathTypeConsumer) {
            // Delegates to AliveSolidDeathDetector with this object's position; the callback
            // receives the death-type property that applies.
            return AliveSolidDeathDetector.CreatureNeedsToDie(gameObject, Position, false, groupingProperties, triggeredGameObjectLifeState, deathTypeConsumer);
        }

        // Display

        private void PositionFixedUpdate() {
            // Moves only during a step. On arrival the machine is stepped twice here, besides
            // SyncUpdate, so MovingStateUpdate can clear MoveInProgress and the machine can go on
            // toward Checking within this physics step.
            if(_internalStateData.MoveInProgress) {
                _enemyPositionController.PositionFixedUpdate();

                if(_enemyPositionController.NextPositionReached) {
                    _internalStateMachine.Update();
                    _internalStateMachine.Update();
                }
            }
        }

        /// <summary>
        /// Used at start and whenever facing changes while the moving component is inactive.
        /// </summary>
        private void DisplaySetFacingDirectionWithForcedStop() {
            _creatureBoardObjectDisplayBehavior.SetFacingDirectionWithForcedStop(FacingDirection);
            _displayBehavior.SetFacingDirection(FacingDirection);
        }

        private void DisplaySetFacingDirection() {
            // While moving, the creature display gets speed level 1 with the new facing; otherwise
            // the forced-stop variant is used.
            if(_movingBoardObjectBehavior.IsInMovingState) {
                _creatureBoardObjectDisplayBehavior.SetSpeedLevel(1);
                _creatureBoardObjectDisplayBehavior.SetFacingDirection(FacingDirection);
                _displayBehavior.SetFacingDirection(FacingDirection);
            }
            else {
                DisplaySetFacingDirectionWithForcedStop();
            }
        }

        protected override SpriteRenderer FindMainSpriteRenderer() {
            // The body renderer, not the eyes, serves as the main renderer for the base class.
            return BodySpriteRenderer;
        }

        // Initialization

        private void InitializeGroupingProperties() {
            // Replaces any existing set. Movable keeps the moving component, so this must run
            // after Start fetches it; the damage provider takes Level as it stands at this point.
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new SolidGroupingProperty());
            GroupingProperties.Add(new MovableGroupingProperty { MovingBoardObjectBehavior = _movingBoardObjectBehavior });
            GroupingProperties.Add(new CreatureGroupingProperty { IsGhost = false, IsHovering = false });
            GroupingProperties.Add(new DeathTypeProviderGroupingProperty(DeathType.ClashWithCreature));
            GroupingProperties.Add(new DeathDamageProviderGroupingProperty(Level));
        }

        private void InitializeTriggeredGameObjectHandlerBehavior() {
            // One method serves added, updated and removed events; the handler component is
            // created here and given this handler.
            TriggeredGameObjectHandler visibleGameObjectHandler = EnemyTriggeredGameObjectHandlerFactory.Create();
            visibleGameObjectHandler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            visibleGameObjectHandler.GameObjectUpdated += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            visibleGameObjectHandler.GameObjectRemoved += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(visibleGameObjectHandler);
        }

        #endregion

        #region ICreatureLifeManagable implementation

        #region Properties

        /// <summary>
        /// Set from the descriptor in InitializeAfterInstantiate.
        /// </summary>
        public string Guid { get; set; }
        public int Level { get; set; }

        #endregion

        #endregion

        static WallmanBoardObjectBehavior() {
            WallmanSpritePrefixLength = WallmanCcwSpritePrefix.Length;

            CheckingDeltaTime = 0.1f;
        }

        /// <summary>
        /// MoveDirection holds the last check result; MovingFrom and MovingTo are the current
        /// step's cells, swapped by Reverse; MoveInProgress runs from SetupMoving until arrival;
        /// WasTouchingWallAtLastCheck records whether the last check found any occupied neighbor.
        /// </summary>
        private class InternalStateData
        {
            public InternalStateData() {

            }

            public bool Initialized { get; set; }
            public bool WasTouchingWallAtLastCheck { get; set; }
            public Int32Vector2 MoveDirection { get; set; }
            public bool MoveInProgress { get; set; }
            public Int32Vector2 MovingFrom { get; set; }
            public Int32Vector2 MovingTo { get; set; }
        }
    }
}
