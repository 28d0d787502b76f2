/*
 * Drives the player piece on the board: input requests become flags on a shared
 * PlayerInternalStateData, and a state machine built over that data moves, pushes, teleports,
 * exits, shoots or kills the player once per synchronized update. Each SyncUpdate first works out
 * the pending movement type and direction by probing the neighbouring field, then advances the
 * state machine, then adjusts the camera zoom. Trigger contacts reach one handler that decides
 * between death and collection, and a spawn shield suppresses that handler until the player first
 * leaves the idle state. Start must run after Awake because it builds the state data that the
 * interaction analyser and the request methods read.
 */
using System;
using UnityEngine;
using Passage.Assets.Scripts.Logging;
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.ObjectPooling;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling;
using Passage.Assets.Scripts.PassageBoard.CameraWork;
using Passage.Assets.Scripts.PassageBoard.CameraWork.Modules;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using Passage.Assets.Scripts.StateMachine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    /// <summary>
    /// Player board object that also takes part in synchronized updates and supplies its own body
    /// shape center.
    /// </summary>
    public class PlayerBoardObjectBehavior
        : BoardObjectBehavior<PlayerBoardObjectDescriptor>, ISyncUpdatable, IBodyShapeCenterProvider
    {
        /// <summary>
        /// Durations for one walking step, a teleport entry or exit and a level-exit entry; the
        /// teleport and exit moves compress the step function by WalkingMoveTime divided by their
        /// own time.
        /// </summary>
        public const float WalkingMoveTime = 0.261f;
        public const float TeleportationTime = 0.341f;
        public const float ExitTime = 0.341f;

        /// <summary>
        /// Loading duration handed to the shooting state when continuous shooting starts.
        /// </summary>
        public const float ShootLoadingTime = 0.8f;

        public GameObject ShurikenPrefab;
        public GameObject RespawnAuraFxPrefab;
        public SpriteRenderer MainSpriteRenderer;

        /// <summary>
        /// Incremented by every Awake so each instance gets a number, which OnDestroy compares to
        /// decide whether this was the most recently created player.
        /// </summary>
        private static int _instanceCounter = 0;
        private int _instanceNumber;

        private TriggeredGameObjectHandlerBehavior _triggeredGameObjectHandlerBehavior;
        private PlayerGroupingPropertiesInteractionAnalyser _interactionAnalyser;

        private Collider2D _collider2D;
        private MovingBoardObjectBehavior _movingBoardObject;
        private ProbeBehavior _probe;

        private PlayerBoardObjectDisplayBehavior _displayBehavior;
        private PlayerBoardObjectCustomLookBehavior _customLookBehavior;
        private PlayerBoardObjectAudioBehavior _audioBehavior;

        /// <summary>
        /// Shared between this behavior, the transition guards and the interaction analyser;
        /// requests, movement flags and ongoing movement data all live here.
        /// </summary>
        private PlayerInternalStateData _internalStateData;
        private StateMachine.StateMachine _internalStateMachine;

        /// <summary>
        /// Shots available, raised by collecting a magic potion and lowered by each shot fired.
        /// </summary>
        private int _bulletCount = 0;
        /// <summary>
        /// Set as a side effect of GetMovementType when a pushable is found, and read later by the
        /// pushing states.
        /// </summary>
        private PushableBoardObjectBehavior _pushedBoardObject;
        private RespawnAuraFxBehavior _respawnAuraFxBehavior;

        /// <summary>
        /// True from respawn until the idle state ends; while set, trigger contacts are ignored
        /// entirely.
        /// </summary>
        private bool _shieldEnabled;

        /// <summary>
        /// Points at the most recently awakened player, and is cleared on destroy only if no later
        /// player has been created since.
        /// </summary>
        public static PlayerBoardObjectBehavior Current { get; private set; }

        public PlayerBoardObjectDisplayBehavior DisplayBehavior
        {
            get { return _displayBehavior; }
        }

        public PlayerBoardObjectCustomLookBehavior CustomLookBehavior
        {
            get { return _customLookBehavior; }
        }

        /// <summary>
        /// False until the first Idle entry brings the player to life, and false again after death;
        /// request methods and the death check do nothing while false.
        /// </summary>
        private bool IsAlive { get; set; }

        /// <summary>
        /// Caches the sibling and child components that movement, probing, display and audio rely
        /// on; Start and the states assume these lookups succeeded.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _collider2D = GetComponent<Collider2D>();
            _movingBoardObject = GetComponent<MovingBoardObjectBehavior>();
            _probe = GetComponentInChildren<ProbeBehavior>();
            _displayBehavior = GetComponentInChildren<PlayerBoardObjectDisplayBehavior>();
            _customLookBehavior = GetComponentInChildren<PlayerBoardObjectCustomLookBehavior>();
            _audioBehavior = GetComponentInChildren<PlayerBoardObjectAudioBehavior>();

            // Records this instance's order and makes it the Current player.
            _instanceCounter++;
            _instanceNumber = _instanceCounter;
            Current = this;
        }

        /// <summary>
        /// Order matters: InitializeStateMachine creates _internalStateData, so the analyser can
        /// only be constructed after it, and registration for sync updates comes last so SyncUpdate
        /// never runs on a half-built object.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // The player starts with shielded grouping properties, which IdleStateEnd later
            // replaces with the normal player ones.
            InitializeTriggeredGameObjectHandlerBehavior();
            InitializeGroupingPropertiesAsShieldedPlayer();
            InitializeStateMachine();

            _internalStateMachine.Run();

            // Built only after InitializeStateMachine because the analyser is given the state data
            // that method creates.
            _interactionAnalyser = new PlayerGroupingPropertiesInteractionAnalyser(this, _internalStateData);

            FacingDirection.Changed += FacingDirection_Changed;

            SyncUpdater.Register(this);
        }

        /// <summary>
        /// Undoes the subscriptions made in Start so no events or sync updates reach a destroyed
        /// player.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            FacingDirection.Changed -= FacingDirection_Changed;
            SyncUpdater.Unregister(this);
            // If another player awoke after this one, the counter has moved on and Current is left
            // pointing at that newer player.
            if (_instanceNumber == _instanceCounter)
            {
                Current = null;
            }
        }

        /// <summary>
        /// Reacts to anything the trigger handler lets through, on first contact, on updates and
        /// on removal (a projectile or creature leaving can kill). Dying takes priority over
        /// collecting, and the death check only runs while the player is alive.
        /// </summary>
        private void _triggeredGameObjectHandler_GameObjectAddedOrUpdated(object sender, EventArgs<ITriggeredGameObject> e)
        {
            // While the spawn shield is active nothing can kill the player or be collected.
            if (_shieldEnabled)
            {
                return;
            }

            IGroupingProperties triggeredGameObjectProperties = GroupingPropertiesResolver.Instance.Resolve(e.Data);

            // IsAlive only guards death; collection is still checked after death when NeedsToDie
            // is not met.
            if (IsAlive && _interactionAnalyser.NeedsToDie(triggeredGameObjectProperties, e.Data.LifeState))
            {
                SetForDeath();
            }
            else if (_interactionAnalyser.NeedsToCollect(triggeredGameObjectProperties, e.Data.LifeState))
            {
                Collect(e.Data.GameObject);
            }
        }

        private void FacingDirection_Changed(object sender, EventArgs<IFacingDirection> e)
        {
            _displayBehavior.SetFacingDirection(e.Data);
        }

        public override string Name
        {
            get { return "player"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Player; }
        }

        public override void InitializeAfterInstantiate(PlayerBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);
        }

        /// <summary>
        /// One synchronized tick: recognition first, then state transitions and state updates, then
        /// camera.
        /// </summary>
        public void SyncUpdate(SyncUpdateInfo syncUpdateInfo)
        {
            // The flag is raised by IdleStateUpdate and MovementCompleteCheck and consumed here at
            // the start of the next tick, so the state machine's transitions, built over
            // _internalStateData, see a movement type chosen before this update.
            if (_recognizeMovementTypeAndDirection)
            {
                _recognizeMovementTypeAndDirection = false;
                RecognizeMovementTypeAndDirection();
            }

            _internalStateMachine.Update();

            ControlCamera();
        }

        /// <summary>
        /// Delays before the camera zooms out after walking starts (0.30015) and zooms back in
        /// after walking stops (0.56115), measured with Time.time.
        /// </summary>
        private const float CamerZoomOutStartTimeOffset = 0.30015f;
        private const float CamerZoomInStartTimeOffset = 0.56115f;

        /// <summary>
        /// Each timestamp is reset every tick while the opposite phase lasts, so it ends up holding
        /// the moment the current phase began.
        /// </summary>
        private float _walkingStartTimestamp;
        private float _stayingStartTimestamp;
        private bool _aSetForWalking;
        private bool _aSetForStaying;

        /// <summary>
        /// Schedules at most one size change per phase. Example: walking from t=10.0,
        /// _walkingStartTimestamp stays 10.0; at t=10.31 the elapsed 0.31 exceeds 0.30015, so size
        /// 4.82 is scheduled once and _aSetForWalking blocks repeats. If walking ends at t=11.0,
        /// the default size is scheduled after t=11.56115. Nothing happens while the player is
        /// dead.
        /// </summary>
        private void ControlCamera()
        {
            if (IsAlive)
            {
                CameraSizer cameraSizer = PassageBoardCameraBehavior.Current.CameraSizer;

                float lastCameraSize = cameraSizer.LastSize;
                const float defaultSizeMaximum = 4.82f;
                float defaultWalkingCameraSize = cameraSizer.DefaultCameraSize;

                // Only the Walking state counts as walking; pushing, teleporting and every other
                // state are treated as staying.
                if ((PlayerStateMachineState) _internalStateMachine.CurrentState.Id == PlayerStateMachineState.Walking)
                {
                    _stayingStartTimestamp = Time.time;
                    float cameraOutTimeLeft = Time.time - _walkingStartTimestamp;

                    // The two flags alternate, so a zoom-out is scheduled only after a zoom-in has
                    // reset _aSetForWalking, and the reverse.
                    if (cameraOutTimeLeft > CamerZoomOutStartTimeOffset && !_aSetForWalking)
                    {
                        _aSetForStaying = false;
                        _aSetForWalking = true;
                        cameraSizer.ScheduleSize(defaultSizeMaximum);
                    }
                }
                else
                {
                    _walkingStartTimestamp = Time.time;
                    float cameraInTimeLeft = Time.time - _stayingStartTimestamp;

                    if (cameraInTimeLeft > CamerZoomInStartTimeOffset && !_aSetForStaying)
                    {
                        _aSetForWalking = false;
                        _aSetForStaying = true;
                        cameraSizer.ScheduleSize(defaultWalkingCameraSize);
                    }
                }
            }
        }

        /// <summary>
        /// Assumes the collected object carries an IBoardObject component; coins and other items
        /// are registered with BoardCollectedItemInfo, while a magic potion adds one shot instead.
        /// </summary>
        private void Collect(GameObject colliderGameObject)
        {
            IBoardObject boardObject = colliderGameObject.GetComponent<IBoardObject>();

            // Coins also report their value through the board event aggregator before being
            // registered as collected.
            if (boardObject.TypeId == BoardObjectTypeId.Coins)
            {
                CoinsBoardObjectBehavior coinsBoardObject = boardObject as CoinsBoardObjectBehavior;
                BoardStateEventAggregator.Instance.RaiseCoinsCollected(coinsBoardObject.Value);
                BoardCollectedItemInfo.Instance.Collect(boardObject);
            }
            else if (boardObject.TypeId == BoardObjectTypeId.MagicPotion)
            {
                BoardCollectedItemInfo.Instance.CollectMagicPotion();
                _bulletCount++;
            }
            else
            {
                BoardCollectedItemInfo.Instance.Collect(boardObject);
            }
        }

        /// <summary>
        /// In edit preview no success is reported and the success display is not shown.
        /// </summary>
        private void Success()
        {
            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.EditPreview)
            {
                return;
            }
            BoardStateEventAggregator.Instance.RaisePlayerSucceededToPass();

            _displayBehavior.ShowSuccess();
        }

        /// <summary>
        /// Death is only requested here; the transition guards act on SetForDeath, and breaking an
        /// ongoing move lets that happen without waiting for the step to finish.
        /// </summary>
        private void SetForDeath()
        {
            _internalStateData.SetForDeath = true;
            if (_internalStateData.MovementInProgress)
            {
                _internalStateData.OngoingSelfMovementData.Break();
            }
        }

        /// <summary>
        /// The request is always broadcast, even for a dead player, but only a live player stores
        /// it.
        /// </summary>
        public void RequestMove(PlayerMoveRequest request)
        {
            PlayerControlEventAggregator.RaiseMoveRequested(this, request);
            if (IsAlive)
            {
                // Moving cancels any pending shot or stop, so the latest input wins.
                _internalStateData.ShootRequest.Disable();
                _internalStateData.StopRequest.Disable();
                _internalStateData.MoveRequest.Enable(request.Direction, request.Option);
                // A different direction given mid-movement is queued so a stop request arriving
                // before the next recognition cannot discard it.
                if ((PlayerStateMachineState)_internalStateMachine.CurrentState.Id != PlayerStateMachineState.Idle &&
                    request.Direction != _internalStateData.MovementDirection)
                {
                    _queuedMoveDirection = request.Direction;
                }
            }
        }

        /// <summary>
        /// The stop is applied at the next recognition unless a move direction is queued.
        /// </summary>
        public void RequestStop(PlayerStopRequest request)
        {
            PlayerControlEventAggregator.RaiseStopRequested(this, request);
            if (IsAlive)
            {
                _internalStateData.StopRequest.Enable();
            }
        }

        /// <summary>
        /// Turning is carried out only by IdleStateUpdate, and it also cancels a pending shot.
        /// </summary>
        public void RequestTurn(PlayerTurnRequest request)
        {
            PlayerControlEventAggregator.RaiseTurnRequested(this, request);
            if (IsAlive)
            {
                _internalStateData.ShootRequest.Disable();
                _internalStateData.TurnRequest.Enable(request.Direction);
            }
        }

        /// <summary>
        /// A shot request is accepted only when idle, or while shooting to switch continuous
        /// shooting from on to off; all other requests are dropped.
        /// </summary>
        public void RequestShoot(PlayerShootRequest request)
        {
            PlayerControlEventAggregator.RaiseShootRequested(this, request);
            if (IsAlive)
            {
                var state = (PlayerStateMachineState) _internalStateMachine.CurrentState.Id;

                if (state == PlayerStateMachineState.Idle ||
                    (state == PlayerStateMachineState.Shooting &&
                     _internalStateData.ShootRequest.Mode == RequestedPlayerShootMode.ContinuousShootOn &&
                     request.Mode == RequestedPlayerShootMode.ContinuousShootOff))
                {
                    _internalStateData.ShootRequest.Enable(request.Mode);
                }
            }
        }

        /// <summary>
        /// Shooting needs at least one collected potion.
        /// </summary>
        private bool CanShot()
        {
            return _bulletCount > 0;
        }

        /// <summary>
        /// Builds every player state with its begin, update and end callbacks, then wires the
        /// transitions whose guards are methods of PlayerStateTransitions reading the same
        /// _internalStateData; Dead and Stop have no outgoing transitions, so they are final.
        /// </summary>
        protected virtual void InitializeStateMachine()
        {
            _internalStateData = new PlayerInternalStateData();
            var smb = new StateMachineBuilder(new TransitionFactory());

            var startState = smb.CreateState(PlayerStateMachineState.Start);
            var idleState = smb.CreateState(PlayerStateMachineState.Idle, IdleStateBegin, IdleStateUpdate, IdleStateEnd);
            var deadState = smb.CreateState(PlayerStateMachineState.Dead, DeadStateBegin, DeadStateUpdate, null);
            var walkingState = smb.CreateState(PlayerStateMachineState.Walking, WalkingStateBegin, WalkingStateUdpate,
                WalkingStateEnd);
            var pushingState = smb.CreateState(PlayerStateMachineState.Pushing, PushingStateBegin, PushingStateUpadte, null);
            var pushingTryState = smb.CreateState(PlayerStateMachineState.PushingTry, PushingTryStateBegin,
                PushingTryStateUpadte, null);
            var enterTeleportationState = smb.CreateState(PlayerStateMachineState.EnterTeleportation,
                EnterTeleportationStateBegin, EnterTeleportationStateUpdate, EnterTeleportationStateEnd);
            var moveTeleportationState = smb.CreateState(PlayerStateMachineState.MoveTeleportation,
                MoveTeleportationStateBegin, MoveTeleportationStateUpdate, MoveTeleportationStateEnd);
            var exitTeleportationState = smb.CreateState(PlayerStateMachineState.ExitTeleportation,
                ExitTeleportationStateBegin, ExitTeleportationStateUpdate, ExitTeleportationStateEnd);
            var enterExitState = smb.CreateState(PlayerStateMachineState.EnterExit, EnterExitStateBegin,
                EnterExitStateUpdate, EnterExitStateEnd);
            var stopState = smb.CreateState(PlayerStateMachineState.Stop);
            var enterClosedDoorTryState = smb.CreateState(PlayerStateMachineState.EnterClosedDoorTry,
                EnterClosedDoorTryBegin, EnterClosedDoorTryUpdate, null);
            var shootingState = smb.CreateState(PlayerStateMachineState.Shooting,
                ShootingStateBegin, ShootingStateUpdate, null);

            var transitions = new PlayerStateTransitions(_internalStateData);

            // Start moves to Idle on the first update unconditionally, and entering Idle brings
            // the player to life.
            smb.AddTransition(startState, idleState, () => true);
            smb.AddTransition(idleState, deadState, transitions.CanSwitchFromIdleToDead);
            smb.AddTransition(idleState, walkingState, transitions.CanSwitchFromIdleToWalking);
            // Self transitions let consecutive walks or pushes each run their begin callback again
            // and start a new step.
            smb.AddTransition(walkingState, walkingState, transitions.CanSwitchFromWalkingToWalking);
            smb.AddTransition(walkingState, pushingState, transitions.CanSwitchFromWalkingToPushing);
            smb.AddTransition(walkingState, pushingTryState, transitions.CanSwitchFromWalkingToPushingTry);
            smb.AddTransition(walkingState, enterTeleportationState, transitions.CanSwitchFromWalkingToEnterTeleportation);
            smb.AddTransition(walkingState, enterExitState, transitions.CanSwitchFromWalkingToEnterExit);
            smb.AddTransition(walkingState, enterClosedDoorTryState, transitions.CanSwitchFromWalkingToEnterClosedDoorTry);
            smb.AddTransition(walkingState, idleState, transitions.CanSwitchFromAnyMovementStateToIdle);
            smb.AddTransition(idleState, pushingState, transitions.CanSwitchFromIdleToPushing);
            smb.AddTransition(pushingState, walkingState, transitions.CanSwitchFromPushingToWalking);
            smb.AddTransition(pushingState, pushingState, transitions.CanSwitchFromPushingToPushing);
            smb.AddTransition(pushingState, pushingTryState, transitions.CanSwitchFromPushingToPushingTry);
            smb.AddTransition(pushingState, enterTeleportationState, transitions.CanSwitchFromPushingToEnterTeleportation);
            smb.AddTransition(pushingState, enterExitState, transitions.CanSwitchFromPushingToEnterExit);
            smb.AddTransition(pushingState, enterClosedDoorTryState, transitions.CanSwitchFromPushingToEnterClosedDoorTry);
            smb.AddTransition(pushingState, idleState, transitions.CanSwitchFromAnyMovementStateToIdle);
            smb.AddTransition(idleState, pushingTryState, transitions.CanSwitchFromIdleToPushingTry);
            smb.AddTransition(pushingTryState, walkingState, transitions.CanSwitchFromPushingTryToWalking);
            smb.AddTransition(pushingTryState, pushingState, transitions.CanSwitchFromPushingTryToPushing);
            smb.AddTransition(pushingTryState, enterTeleportationState, transitions.CanSwitchFromPushingTryToEnterTeleportation);
            smb.AddTransition(pushingTryState, enterExitState, transitions.CanSwitchFromPushingTryToEnterExit);
            smb.AddTransition(pushingTryState, enterClosedDoorTryState, transitions.CanSwitchFromPushingTryToEnterClosedDoorTry);
            smb.AddTransition(pushingTryState, idleState, transitions.CanSwitchFromAnyMovementStateToIdle);
            smb.AddTransition(idleState, enterTeleportationState, transitions.CanSwitchFromIdleToEnterTeleportation);
            smb.AddTransition(enterTeleportationState, moveTeleportationState, transitions.CanSwitchFromEnterTeleporationToMoveTeleportation);
            smb.AddTransition(moveTeleportationState, exitTeleportationState, transitions.CanSwitchFromMoveTeleportationToExitTeleportation);
            smb.AddTransition(exitTeleportationState, idleState, transitions.CanSwitchFromExitTeleportationToIdle);
            smb.AddTransition(exitTeleportationState, enterTeleportationState, transitions.CanSwitchFromExitTeleportationToEnterTeleportation);
            smb.AddTransition(exitTeleportationState, moveTeleportationState, transitions.CanSwitchFromExitTeleportationToMoveTeleportation);
            smb.AddTransition(idleState, enterExitState, transitions.CanSwitchFromIdleToEnterExit);
            smb.AddTransition(enterExitState, stopState, transitions.CanSwitchFromEnterExitToStop);
            smb.AddTransition(idleState, enterClosedDoorTryState, transitions.CanSwitchFromIdleToEnterClosedDoorTry);
            smb.AddTransition(enterClosedDoorTryState, idleState, transitions.CanSwitchFromAnyMovementStateToIdle);
            smb.AddTransition(idleState, shootingState, transitions.CanSwitchFromIdleToShooting);
            smb.AddTransition(shootingState, idleState, transitions.CanSwitchFromShootingToIdle);

            // The machine is returned stopped; Start calls Run on it.
            _internalStateMachine = smb.GetStateMachine();
        }

        /// <summary>
        /// Idle entry performs the first spawn (or a respawn), resets the movement type to Stay and
        /// drops any consumed move request.
        /// </summary>
        private void IdleStateBegin()
        {
            if (!IsAlive)
            {
                BringMeToLive();
            }
            _internalStateData.MovementType = PlayerMovementType.Stay;
            // A move request still set when entering Idle was either carried out already or led
            // nowhere, so it is cleared.
            if (_internalStateData.MoveRequest.Enabled)
            {
                _internalStateData.MoveRequest.Disable();
            }
            _displayBehavior.SetStop();
        }

        /// <summary>
        /// Set whenever the player is idle or a movement has just completed, and consumed by
        /// SyncUpdate before the next state machine update.
        /// </summary>
        private bool _recognizeMovementTypeAndDirection;

        /// <summary>
        /// Idle requests recognition every tick, so a stored move request is evaluated without
        /// delay.
        /// </summary>
        private void IdleStateUpdate()
        {
            _recognizeMovementTypeAndDirection = true;
            // A move that resolved to Stay with a new direction only turns the player to face it;
            // MovementDirectionChanged is cleared so this happens once.
            if (_internalStateData.MovementDirectionChanged && _internalStateData.MovementType == PlayerMovementType.Stay)
            {
                _internalStateData.MovementDirectionChanged = false;
                if (FacingDirection.Value != _internalStateData.MovementDirection)
                {
                    FacingDirection.ChangeTo(_internalStateData.MovementDirection);
                    _displayBehavior.SetForcedStop();
                }
            }
            else if (_internalStateData.TurnRequest.Enabled)
            {
                // An explicit turn sets the movement direction as well, keeping later moves
                // consistent with the new facing.
                FacingDirection.ChangeTo(_internalStateData.TurnRequest.Direction);
                _displayBehavior.SetForcedStop();
                _internalStateData.TurnRequest.Disable();
                _internalStateData.MovementDirection = _internalStateData.TurnRequest.Direction;
                _internalStateData.MovementDirectionChanged = false;
            }
            // Loading is handled only while idle; the Shooting state fires once loading is done.
            HandleShootLoading();
        }

        /// <summary>
        /// Leaving Idle for the first time ends the spawn shield: grouping properties switch from
        /// solid to player and the aura is turned off.
        /// </summary>
        private void IdleStateEnd()
        {
            // Loading is processed once more on leaving Idle, so a pending request or loading gets
            // its final update or break here.
            if (_shieldEnabled)
            {
                InitializeGroupingPropertiesAsPlayer();
                if (_respawnAuraFxBehavior != null) _respawnAuraFxBehavior.DisableAura();
                _shieldEnabled = false;
            }
            HandleShootLoading();
        }

        /// <summary>
        /// Death disables the collider so no more trigger contacts arrive.
        /// </summary>
        private void DeadStateBegin()
        {
            IsAlive = false;
            _collider2D.enabled = false;
            _displayBehavior.ShowDeath(_internalStateData.DeathType, _internalStateData.AttemptsToLostByDeath);
            _audioBehavior.Death();
            // Health is taken only in normal play, while the failure event is raised in every mode
            // except edit preview.
            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play)
            {
                BoardHealthInfo.Instance.TakeHealth(_internalStateData.AttemptsToLostByDeath);
            }
            if (BoardOperationInfo.Instance.BoardOperationMode != BoardOperationMode.EditPreview)
            {
                BoardStateEventAggregator.Instance.RaisePlayerFailedToPass(false);
            }
        }

        private void DeadStateUpdate()
        {
        }

        /// <summary>
        /// One walking step of one board object size, with the walk animation allowed.
        /// </summary>
        private void WalkingStateBegin()
        {
            _audioBehavior.Walk();
            OngoingSelfMovementBegin(WalkingMoveTime, MovementFunctions.MovementFunctionK,
                BW.BoardObjectWorldSize,
                true);
        }

        /// <summary>
        /// Moves the player along the step and, once it ends, asks for a new recognition.
        /// </summary>
        private void WalkingStateUdpate()
        {
            OngoingSelfMovementUpdate(null, null);
            MovementCompleteCheck();
        }

        private void WalkingStateEnd()
        {
        }

        /// <summary>
        /// The player and the pushed object share the pushable's own movement function, stretched
        /// to PushingFunctionTime divided by 0.82; for example a PushingFunctionTime of 0.41 gives
        /// 0.5. The player uses ShrinkLeft of the function and the pushed object ShrinkRight, both
        /// with 0.82.
        /// </summary>
        private void PushingStateBegin()
        {
            float pushingTime = _pushedBoardObject.PushingFunctionTime/0.82f;
            Func<float, float> originalPushingFunction = _pushedBoardObject.PushingFunction;
            Func<float, float> playerPushingFunction =
                x => MovementFunctions.ShrinkLeft(x, originalPushingFunction, 0.82f);
            Func<float, float> pushableItemPushingFunction =
                x => MovementFunctions.ShrinkRight(x, originalPushingFunction, 0.82f);

            OngoingSelfMovementBegin(pushingTime, playerPushingFunction,
                BW.BoardObjectWorldSize, false);
            // The pushed object's movement begins one board object size ahead of the player, in
            // the same direction.
            OngoingPushableMovementBegin(pushingTime, pushableItemPushingFunction,
                BW.BoardObjectWorldSize, 1, false);
        }

        private void PushingStateUpadte()
        {
            OngoingSelfMovementUpdate(null, null);
            OngoingPushableMovementUpdate(null, null);
            MovementCompleteCheck();
        }

        /// <summary>
        /// A push attempt on a pushable that cannot move: both use try functions, and pushTryOnly
        /// is true for the pushed object.
        /// </summary>
        private void PushingTryStateBegin()
        {
            OngoingSelfMovementBegin(_pushedBoardObject.PushingTryFunctionTime, MovementFunctions.PushingTryPlayerFunction,
                BW.BoardObjectWorldSize, false);
            OngoingPushableMovementBegin(_pushedBoardObject.PushingTryFunctionTime, _pushedBoardObject.PushingTryFunction,
                BW.BoardObjectWorldSize, 1,
                true);
        }

        private void PushingTryStateUpadte()
        {
            OngoingSelfMovementUpdate(null, null);
            OngoingPushableMovementUpdate(null, null);
            MovementCompleteCheck();
        }

        /// <summary>
        /// Starts the camera shake, the stepping move into the portal, the teleport display and
        /// sound; EnterTeleportationEnded becomes true when the move completes.
        /// </summary>
        private void EnterTeleportationStateBegin()
        {
            PassageBoardCameraBehavior.Current.CameraTeleportationShaker.EnterTeleportation();
            _internalStateData.EnterTeleportationEnded = false;
            // The walking function compressed by 0.261 / 0.341 ≈ 0.765, played over
            // TeleportationTime.
            OngoingSelfMovementBegin(TeleportationTime,
                x => MovementFunctions.ShrinkLeft(x, MovementFunctions.MovementFunctionD, WalkingMoveTime/TeleportationTime),
                BW.BoardObjectWorldSize, true);
            _displayBehavior.SetEnterOrExitTeleportation(TeleportationMode.Enter);
            _audioBehavior.Teleport();
        }

        /// <summary>
        /// No MovementCompleteCheck here, so no new recognition or stepped-on-field event occurs
        /// when entering the portal.
        /// </summary>
        private void EnterTeleportationStateUpdate()
        {
            OngoingSelfMovementUpdate(null,
                md => { _internalStateData.EnterTeleportationEnded = true; });
        }

        private void EnterTeleportationStateEnd()
        {
        }

        /// <summary>
        /// Places the player at the connected portal in one MovePosition call, with a zero moving
        /// direction.
        /// </summary>
        private void MoveTeleportationStateBegin()
        {
            _internalStateData.MoveTeleportationEnded = false;
            _movingBoardObject.EnableMovingState(Vector2.zero);
            _movingBoardObject.MovePosition(_internalStateData.PositivelyCheckedPortal.ConnectedPortal.Position);
        }

        /// <summary>
        /// Teleportation is finished only when both the moving component and this object's own
        /// Position have reached the connected portal.
        /// </summary>
        private void MoveTeleportationStateUpdate()
        {
            Vector2 moveTo = _internalStateData.PositivelyCheckedPortal.ConnectedPortal.Position;
            if (_movingBoardObject.Position == moveTo && (Vector2)Position == moveTo)
            {
                _internalStateData.MoveTeleportationEnded = true;
            }
        }

        private void MoveTeleportationStateEnd()
        {
        }

        /// <summary>
        /// Clears the flags that CheckTeleportationExit and the exit movement set during this
        /// state.
        /// </summary>
        private void ExitTeleportationStateBegin()
        {
            _internalStateData.ExitTeleportationEnded = false;
            _internalStateData.NeedsToExitPortalByEnteringIntoAnotherPortal = false;
            _internalStateData.NeedsToTeleportBack = false;
        }

        /// <summary>
        /// On the first update no movement runs yet, so CheckTeleportationExit picks a way out;
        /// after that the exit step advances and completes.
        /// </summary>
        private void ExitTeleportationStateUpdate()
        {
            if (!_internalStateData.MovementInProgress)
            {
                CheckTeleportationExit();
            }
            else
            {
                OngoingSelfMovementUpdate(null, md => _internalStateData.ExitTeleportationEnded = true);
                MovementCompleteCheck();
            }
        }

        /// <summary>
        /// Announces the start of the level pass, then steps into the exit with the same
        /// compression as teleporting, using ExitTime.
        /// </summary>
        private void EnterExitStateBegin()
        {
            _internalStateData.EnterExitEnded = false;
            BoardStateEventAggregator.Instance.RaiseLevelPassBegin();
            OngoingSelfMovementBegin(ExitTime,
                x => MovementFunctions.ShrinkLeft(x, MovementFunctions.MovementFunctionD, WalkingMoveTime/ExitTime),
                BW.BoardObjectWorldSize, true);
            _audioBehavior.Finish();
            _displayBehavior.SetEnteringExit();
        }

        private void EnterExitStateUpdate()
        {
            OngoingSelfMovementUpdate(null, md => _internalStateData.EnterExitEnded = true);
            MovementCompleteCheck();
        }

        /// <summary>
        /// Success is reported only when leaving this state, which happens when it moves to Stop.
        /// </summary>
        private void EnterExitStateEnd()
        {
            Success();
        }

        /// <summary>
        /// Reports a closed exit door or the closed portal by id, and marks a movement as in
        /// progress.
        /// </summary>
        private void EnterClosedDoorTryBegin()
        {
            if (!_internalStateData.EnterClosedDoorTryIsPortal)
            {
                BoardStateEventAggregator.Instance.RaiseEnterClosedExitDoorTried();
            }
            else
            {
                BoardStateEventAggregator.Instance.RaiseEnterClosedPortalDoorTried(
                    _internalStateData.EnterClosedDoorTryPortalId.Value);
            }
            // Set here so the transition guards see a movement running until the first update ends
            // it.
            _internalStateData.MovementInProgress = true;
        }

        /// <summary>
        /// The attempt lasts a single update: the movement flag is cleared and completion triggers
        /// a new recognition.
        /// </summary>
        private void EnterClosedDoorTryUpdate()
        {
            _internalStateData.MovementInProgress = false;
            MovementCompleteCheck();
        }

        private void ShootingStateBegin()
        {
        }

        /// <summary>
        /// Runs on every update while Shooting: the request and loading are cleared so the same
        /// shot does not repeat, and a shuriken is fired only if shots remain.
        /// </summary>
        private void ShootingStateUpdate()
        {
            _internalStateData.ShootRequest.Disable();
            _internalStateData.Shooting.BreakLoading();
            if (CanShot())
            {

                // A pooled shuriken is placed at the player's local position, faces the player's
                // current direction and records the player as its producer.
                Pools.Instance.Get(ShurikenPrefab).Retrieve(go =>
                {
                    var projectile = go.GetComponent<ShurikenBoardObjectBehavior>();
                    projectile.transform.position = transform.localPosition;
                    projectile.transform.rotation = Quaternion.identity;
                    projectile.FacingDirection = new FacingDirection(FacingDirection.Value);
                    projectile.ProjectileProducer = gameObject;
                });
                // Each shot uses up one potion, both in the local count and in
                // BoardCollectedItemInfo.
                _bulletCount--;
                BoardCollectedItemInfo.Instance.UseMagicPotion();
                _displayBehavior.Shoot();
                _audioBehavior.Shoot();
                BoardStateEventAggregator.Instance.RaisePlayerShoot();
            }
        }

        /// <summary>
        /// Picks an exit from the connected portal, starting from the facing direction and trying
        /// the others in turn. A walkable direction begins the exit step, another portal makes the
        /// player enter it, and if neither is found the player turns around and heads back into the
        /// portal it came from.
        /// </summary>
        private void CheckTeleportationExit()
        {
            bool directionToWalkFound = false;

            // The facing direction index is halved to index the base directions; with n base
            // directions and start b, offsets give b, b+1, … wrapped by IndexModulo, so each
            // direction is tried once.
            int baseDirectionIndex = FacingDirection.GetValueAsDirectionIndex()/2;
            for (int offset = 0; offset < Int32Vector2.BaseDirections.Length; offset++)
            {
                int directionIndex = Math1D.IndexModulo(baseDirectionIndex + offset, Int32Vector2.BaseDirections.Length);
                Vector2 direction = Passage.Assets.Scripts.PassageBoard.FacingDirection.BaseDirections[directionIndex];
                PlayerMovementType movementType = GetMovementType(_internalStateData.PositivelyCheckedPortal.ConnectedPortal.Probe,
                    direction);
                // A walkable field starts the exit step straight away with the exit display and
                // stops the search.
                if (movementType == PlayerMovementType.Walk)
                {
                    _internalStateData.MovementDirection = direction;
                    OngoingSelfMovementBegin(TeleportationTime,
                        x => MovementFunctions.ShrinkLeft(x, MovementFunctions.MovementFunctionD, WalkingMoveTime/TeleportationTime),
                        BW.BoardObjectWorldSize, true);
                    _displayBehavior.SetEnterOrExitTeleportation(TeleportationMode.Exit);
                    directionToWalkFound = true;
                    break;
                }
                // A portal directly beside the exit only sets a flag and chooses the direction;
                // the transition guards act on it.
                if (movementType == PlayerMovementType.Teleport)
                {
                    _internalStateData.MovementDirection = direction;
                    _internalStateData.NeedsToExitPortalByEnteringIntoAnotherPortal = true;
                    directionToWalkFound = true;
                    break;
                }
            }

            // With no way out, the connected portal becomes the checked portal, so a teleport from
            // it leads back to the portal entered.
            if (!directionToWalkFound)
            {
                _internalStateData.PositivelyCheckedPortal = _internalStateData.PositivelyCheckedPortal.ConnectedPortal;
                // Facing and movement direction are reversed before NeedsToTeleportBack is set.
                Vector2 fixedFacingDirection = -FacingDirection.Value;
                FacingDirection.ChangeTo(fixedFacingDirection);
                _internalStateData.MovementDirection = fixedFacingDirection;
                _internalStateData.NeedsToTeleportBack = true;
            }
        }

        private void ExitTeleportationStateEnd()
        {
            _displayBehavior.SetEnterOrExitTeleportation(TeleportationMode.None);
        }

        /// <summary>
        /// Starts the player's own step from the moving component's position toward direction times
        /// movementScale, over movementTime, following movementFunction.
        /// </summary>
        private void OngoingSelfMovementBegin(float movementTime, Func<float, float> movementFunction, float movementScale,
            bool animateWalk)
        {
            Vector2 direction = _internalStateData.MovementDirection;
            _internalStateData.MovementInProgress = true;
            _movingBoardObject.EnableMovingState(direction);

            // Facing and walk animation change only when direction or type differs from the
            // previous step, so consecutive equal steps do not restart the animation.
            if (_internalStateData.MovementDirectionChanged)
            {
                FacingDirection.ChangeTo(direction);
            }

            if (_internalStateData.MovementDirectionChanged || _internalStateData.MovementTypeChanged)
            {
                if (animateWalk)
                {
                    _displayBehavior.SetWalk();
                }
            }

            // Both change flags are consumed here, so only the first step after a change reacts to
            // them.
            _internalStateData.MovementDirectionChanged = false;
            _internalStateData.MovementTypeChanged = false;
            _internalStateData.OngoingSelfMovementData.Begin(_movingBoardObject.Position, movementTime, movementFunction,
                direction*movementScale);
        }

        /// <summary>
        /// Starts the pushed object's movement and push display; pushTryOnly is handed to
        /// BeginPush.
        /// </summary>
        private void OngoingPushableMovementBegin(float movementTime, Func<float, float> movementFunction, float movementScale,
            int animationSpeedLevel, bool pushTryOnly)
        {
            Vector2 direction = _internalStateData.MovementDirection;
            _internalStateData.OngoingPushableMovementData.Begin(
                _movingBoardObject.Position + direction*BW.BoardObjectWorldSize, movementTime, movementFunction,
                direction*movementScale);
            _pushedBoardObject.BeginPush(direction, pushTryOnly);
            _displayBehavior.SetPush(animationSpeedLevel);
        }

        /// <summary>
        /// Advances the player's step; on completion the position snaps exactly to MoveTo, the
        /// moving state ends and MovementInProgress is cleared, which MovementCompleteCheck and the
        /// transition guards read.
        /// </summary>
        private void OngoingSelfMovementUpdate(Action<PlayerMovement> onMovementProgress,
            Action<PlayerMovement> onMovementCompleted)
        {
            _internalStateData.OngoingSelfMovementData.Update(md =>
            {
                _movingBoardObject.MovePosition(md.CurrMovePosition);
                if (onMovementProgress != null) onMovementProgress(md);
            }, md =>
            {
                _movingBoardObject.MovePosition(md.MoveTo);
                _movingBoardObject.DisableMovingState();
                _internalStateData.MovementInProgress = false;
                if (onMovementCompleted != null) onMovementCompleted(md);
            });
        }

        /// <summary>
        /// Same for the pushed object; the null checks let the step finish even if no pushed object
        /// is set.
        /// </summary>
        private void OngoingPushableMovementUpdate(Action<PlayerMovement> onMovementProgress,
            Action<PlayerMovement> onMovementCompleted)
        {
            _internalStateData.OngoingPushableMovementData.Update(md =>
            {
                if (_pushedBoardObject != null)
                {
                    _pushedBoardObject.PushTo(md.CurrMovePosition);
                }
                if (onMovementProgress != null) onMovementProgress(md);
            }, md =>
            {
                if (_pushedBoardObject != null)
                {
                    _pushedBoardObject.PushTo(md.MoveTo);
                    _pushedBoardObject.EndPush();
                }
                if (onMovementCompleted != null) onMovementCompleted(md);
            });
        }

        /// <summary>
        /// Runs only after a step has finished: it asks for recognition on the next tick and
        /// reports the field the step ended on.
        /// </summary>
        private void MovementCompleteCheck()
        {
            if (!_internalStateData.MovementInProgress)
            {
                _recognizeMovementTypeAndDirection = true;

                Vector2 movementCompletedAt = _internalStateData.OngoingSelfMovementData.MoveTo;
                BoardStateEventAggregator.Instance.RaisePlayerSteppedOnField(movementCompletedAt);

                LogDispatcher.Log(LogLevel.Trace,
                    "Movement completed at suix = " + SyncUpdaterProvider.SyncUpdater.UpdateIndex, LogTag.PlayerMovement);
            }
        }

        private Vector2? _queuedMoveDirection;

        /// <summary>
        /// Turns stored requests into the next movement type and direction. A stop wins only when
        /// no move direction is queued; otherwise an enabled move request is probed in its
        /// direction, unless death is pending, in which case the player stays.
        /// </summary>
        private void RecognizeMovementTypeAndDirection()
        {
            // Stop forces Stay and clears both stop and move requests.
            if (_internalStateData.StopRequest.Enabled && !_queuedMoveDirection.HasValue)
            {
                _internalStateData.MovementType = PlayerMovementType.Stay;
                _internalStateData.StopRequest.Disable();
                _internalStateData.MoveRequest.Disable();
            }
            else if (_internalStateData.MoveRequest.Enabled)
            {
                _internalStateData.MovementDirection = _internalStateData.MoveRequest.Direction;
                _internalStateData.MovementType = !_internalStateData.SetForDeath
                    ? GetMovementType(_probe, _internalStateData.MoveRequest.Direction)
                    : PlayerMovementType.Stay;
                // A move that cannot happen is dropped, so it is not probed again every tick.
                if (_internalStateData.MovementType == PlayerMovementType.Stay)
                {
                    _internalStateData.MoveRequest.Disable();
                }
                // The queued direction has now been applied, so a later stop works again.
                _queuedMoveDirection = null;
            }
        }

        /// <summary>
        /// Looks at the field one step from the probe in the given direction. A wall means Stay;
        /// otherwise each triggered object occupying that field is checked in this order: closed
        /// door, exit, portal, pushable, blocker. The first match decides, and with no match the
        /// player walks. It may store the found portal or pushable in the state as a side effect.
        /// </summary>
        private PlayerMovementType GetMovementType(ProbeBehavior probe, Vector2 direction)
        {
            Vector2 playerPosition = probe.Position;
            // The field one direction step from the probe, converted to a board position for the
            // wall and blocker checks.
            Vector2 probePosition = playerPosition + direction;
            var boardProbePosition = BW.WorldPositionToBoardPosition(probePosition);

            if (PassageBoardInfo.Current.HasWallAt(boardProbePosition))
            {
                return PlayerMovementType.Stay;
            }

            TriggeredGameObjectsIterator triggeredGameObjectsIterator = probe.TriggeredGameObjects;
            while (triggeredGameObjectsIterator.MoveNext())
            {
                ITriggeredGameObject triggeredGameObject = triggeredGameObjectsIterator.Current;
                IGroupingProperties triggeredGameObjectProperties = GroupingPropertiesResolver.Instance.Resolve(triggeredGameObject);
                IBoardObject triggeredBoardObject = triggeredGameObject.AsBoardObject();
                if (triggeredBoardObject != null)
                {
                    // Triggered objects not occupying the neighbouring field in this direction are
                    // ignored.
                    if (!MovementVerifier.OccupiesNearestField(playerPosition, triggeredBoardObject.Position, direction))
                    {
                        continue;
                    }
                    if (_interactionAnalyser.NeedsToClosedDoorTry(triggeredGameObjectProperties))
                    {
                        return PlayerMovementType.ClosedDoorTry;
                    }
                    if (_interactionAnalyser.NeedsToExit(triggeredGameObjectProperties))
                    {
                        return PlayerMovementType.Exit;
                    }
                    if (_interactionAnalyser.NeedsToTeleport(triggeredGameObjectProperties))
                    {
                        _internalStateData.PositivelyCheckedPortal = triggeredBoardObject.Behavior.gameObject
                            .GetComponent<PortalBoardObjectBehavior>();
                        return PlayerMovementType.Teleport;
                    }
                    // A push needs both a moving and a pushable component on an object that is not
                    // already moving; a missing component or a moving object blocks the player.
                    if (_interactionAnalyser.NeedsToPush(triggeredGameObjectProperties))
                    {
                        var triggeredGameObject2 = triggeredBoardObject.Behavior.gameObject;
                        var movingBoardObject = triggeredGameObject2.GetComponent<MovingBoardObjectBehavior>();
                        var pushedBoardObject = triggeredGameObject2.GetComponent<PushableBoardObjectBehavior>();
                        if (movingBoardObject != null && pushedBoardObject != null && !pushedBoardObject.IsMoving)
                        {
                            // The pushable is remembered even when it cannot move, because the
                            // PushingTry states also use it.
                            _pushedBoardObject = pushedBoardObject;
                            if (movingBoardObject.CanMoveInDirection(direction))
                            {
                                return PlayerMovementType.Push;
                            }
                            return PlayerMovementType.PushTry;
                        }
                        return PlayerMovementType.Stay;
                    }
                    if (_interactionAnalyser.NeedsToBlock(triggeredGameObjectProperties))
                    {
                        return PlayerMovementType.Stay;
                    }
                }
                else
                {
                    // Triggered objects that are not board objects block only when they report
                    // blocking at the probed board position.
                    var atBoardPositionBlocker = triggeredGameObject.AsAtBoardPositionBlocker();
                    if (atBoardPositionBlocker != null && atBoardPositionBlocker.BlocksAt(boardProbePosition))
                    {
                        return PlayerMovementType.Stay;
                    }
                }
            }

            // Reached when there is no wall and no triggered object decided otherwise.
            return PlayerMovementType.Walk;
        }

        /// <summary>
        /// Advances loading for the current shoot request while idle; nothing happens without
        /// shots.
        /// </summary>
        private void HandleShootLoading()
        {
            if (_bulletCount == 0)
            {
                return;
            }
            var request = _internalStateData.ShootRequest;
            var shooting = _internalStateData.Shooting;

            // With no request, any loading in progress is stopped and its aura removed.
            if (!request.Enabled)
            {
                if (shooting.IsLoading)
                {
                    shooting.BreakLoading();
                    _displayBehavior.BreakShootingAura();
                }
                return;
            }

            // Instant shots skip loading and are marked loaded at once.
            if (request.Mode == RequestedPlayerShootMode.InstantShoot)
            {
                shooting.IsLoaded = true;
            }
            else if (request.Mode == RequestedPlayerShootMode.ContinuousShootOn)
            {
                // Loading starts once, with ShootLoadingTime and the aura, and is updated on each
                // later call.
                if (!shooting.IsLoading && !shooting.IsLoaded)
                {
                    shooting.StartLoading(ShootLoadingTime);
                    _displayBehavior.StartShootingAura();
                }
                shooting.Update(null);
            }
            else if (request.Mode == RequestedPlayerShootMode.ContinuousShootOff)
            {
                // Switching continuous shooting off cancels the request, the loading and the aura.
                request.Disable();
                shooting.BreakLoading();
                _displayBehavior.BreakShootingAura();
            }
        }

        /// <summary>
        /// Fixed offset of the body shape center: 0 horizontally, 0.3 vertically.
        /// </summary>
        protected override Vector2 GetBodyShapeCenter()
        {
            return new Vector2(0f, .3f);
        }

        /// <summary>
        /// Brings the player to life with the spawn shield on, and shows a respawn aura at the
        /// player's position when a pool feed and aura prefab exist.
        /// </summary>
        private void BringMeToLive()
        {
            IsAlive = true;
            _shieldEnabled = true;
            if (PoolFeedBehavior.Current != null && PoolFeedBehavior.Current.RespawnAuraFxPrefab != null)
            {
                _respawnAuraFxBehavior =
                    Pools.Instance.Get(PoolFeedBehavior.Current.RespawnAuraFxPrefab).Retrieve<RespawnAuraFxBehavior>(
                        go =>
                        {
                            go.transform.position = Position;
                        });
            }
        }

        /// <summary>
        /// Shielded players are given only a solid grouping property.
        /// </summary>
        private void InitializeGroupingPropertiesAsShieldedPlayer()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new SolidGroupingProperty());
        }

        /// <summary>
        /// Replaces the shielded properties once the shield ends.
        /// </summary>
        private void InitializeGroupingPropertiesAsPlayer()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new PlayerGroupingProperty());
        }

        /// <summary>
        /// Routes added, updated and removed triggered objects to one handler, accepting only typed
        /// board objects other than walls.
        /// </summary>
        private void InitializeTriggeredGameObjectHandlerBehavior()
        {
            var handler = new TriggeredGameObjectHandler(false,
                tgo => tgo.AsTypedBoardObject() != null && tgo.AsTypedBoardObject().TypeId != BoardObjectTypeId.Wall);
            handler.GameObjectAdded += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            handler.GameObjectUpdated += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;
            handler.GameObjectRemoved += _triggeredGameObjectHandler_GameObjectAddedOrUpdated;

            // The handler component is added at runtime and given the configured handler.
            _triggeredGameObjectHandlerBehavior = gameObject.AddComponent<TriggeredGameObjectHandlerBehavior>();
            _triggeredGameObjectHandlerBehavior.Setup(handler);
        }
    }
}
