/*
 * Animates a tower sprite through three states (idle, turning and firing) with a small state
 * machine. SetDirection, Turn and Fire only write request flags and values into a shared
 * InternalStateData. Update must be called each frame so that the machine can test its transition
 * conditions against that data and run the begin and update callbacks, which time the animation
 * from Time.time. Each frame is chosen by building a sprite name from the prefix, the mode's full
 * cycle rotation count and direction indices, then looking that name up in the sprites loaded by
 * the constructor. Turning and Firing each lead back only to Idle, so a new turn or shot starts
 * only from Idle.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.Logging;
using Passage.Assets.Scripts.ResourcesLoading;
using Passage.Assets.Scripts.StateMachine;
using UnityEngine;
using Math1D = Passage.Assets.Scripts.Mathematics.Math1D;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers {
    /// <summary>
    /// Class RotatingTowerAnimator.
    /// </summary>
    public class RotatingTowerAnimator {
        #region Constants

        /// <summary>
        /// Resource path whose sprites are all loaded into the name-keyed dictionary once, in the
        /// constructor.
        /// </summary>
        private const string PassageBoardSpritesPath = "Sprites/PassageBoard";
        /// <summary>
        /// Idle name: prefix, cycle count and direction, e.g. prefix "T", count 4, direction 2
        /// gives "T_4_2".
        /// </summary>
        private const string StaticSpriteNamePattern = "{0}_{1}_{2}";
        /// <summary>
        /// Turning name joins the two direction indices with no separator, then adds the frame
        /// step, e.g. "T_4_12_0" for directions 1 and 2 at step 0.
        /// </summary>
        private const string RotatingSpriteNamePattern = "{0}_{1}_{2}{3}_{4}";
        /// <summary>
        /// Firing name adds "f" and the fire frame index, e.g. "T_4_2_f1".
        /// </summary>
        private const string FiringSpriteNamePattern = "{0}_{1}_{2}_f{3}";

        /// <summary>
        /// A turn shows frames 0 to 2 spread over TargetRotationAnimationTime, so each frame lasts
        /// about 0.033 s.
        /// </summary>
        private const int RotationAnimationFrameCount = 3;
        private const float TargetRotationFps = 30f;
        private const float TargetRotationAnimationTime = 0.1f;

        #endregion

        #region Local Variables

        private SpriteRenderer _spriteRenderer;
        private string _spriteNamePrefix;
        /// <summary>
        /// Modulus for every direction index: 4, 2 or 1 depending on the fire direction mode, so
        /// indices stay in 0..count-1.
        /// </summary>
        private int _fullCycleRotationCount;
        private IRotatingTowerFireAnimation _fireAnimation;
        /// <summary>
        /// Lookup table keyed by the names that the SpriteNameFor methods build; a name missing
        /// from it fails in SetSprite.
        /// </summary>
        private IDictionary<string, Sprite> _sprites;

        /// <summary>
        /// Shared between the public request methods, which write to it, and the state callbacks,
        /// which read and reset it.
        /// </summary>
        private InternalStateData _internalStateData;
        private StateMachine.StateMachine _internalStateMachine;

        #endregion

        #region Constructor

        /// <summary>
        /// Passes null as the fire animation; the firing state reads WholeAnimationTime and
        /// GetFrameIndex from that object.
        /// </summary>
        public RotatingTowerAnimator(SpriteRenderer spriteRenderer, string spriteNamePrefix,
                                     RotatingTowerFireDirectionMode fireDirectionMode)
            : this(spriteRenderer, spriteNamePrefix,
                   fireDirectionMode, null) {
        }

        public RotatingTowerAnimator(SpriteRenderer spriteRenderer, string spriteNamePrefix,
                                     RotatingTowerFireDirectionMode fireDirectionMode,
                                     IRotatingTowerFireAnimation fireAnimation) {
            _spriteRenderer = spriteRenderer;
            _spriteNamePrefix = spriteNamePrefix;
            _fullCycleRotationCount = RotatingTowerRotationCounter.FullCycleRotationCount(fireDirectionMode);
            _fireAnimation = fireAnimation;
            // The state data must exist before the machine is built, because Run may already enter
            // Idle, whose begin callback reads CurrentDirectionIndex.
            _sprites = SpritesSource.GetAll(PassageBoardSpritesPath);
            InitializeInternalStateData();
            InitializeInternalStateMachine();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Nothing moves unless this is called every frame; turn and fire requests stay pending
        /// until the machine sees them here.
        /// </summary>
        public void Update() {
            _internalStateMachine.Update();
        }

        public void SetDirection(IFacingDirection towerFacingDirection) {
            // The facing value is halved with integer division and then wrapped by the cycle
            // count, e.g. value 6 becomes 3, which is 3 for a count of 4 and 1 for a count of 2.
            var towerDirectionIndex = towerFacingDirection.GetValueAsDirectionIndex() / 2;
            towerDirectionIndex = Math1D.IndexModulo(towerDirectionIndex, _fullCycleRotationCount);
            _internalStateData.CurrentDirectionIndex = towerDirectionIndex;
            // Setting target equal to current means a turn already in progress counts as finished,
            // because CanSwitchFromTurningToIdle compares the two.
            _internalStateData.TargetDirectionIndex = towerDirectionIndex;
            // The idle sprite is set straight away instead of waiting for a state change, so the
            // new direction shows even while the tower stays Idle.
            SetSprite(SpriteNameForIdle(towerDirectionIndex));
        }

        /// <summary>
        /// +1 turns counterclockwise and -1 turns clockwise; any other value throws before the
        /// state data is touched.
        /// </summary>
        public void Turn(int turnDirection) {
            if (turnDirection != -1
                && turnDirection != 1) {
                throw new
                    ArgumentOutOfRangeException("Turn direction can be -1 or 1 only. Value 1 for CCW. Value -1 for CW.");
            }
            _internalStateData.TurnRequested = true;
            // If this is called during a turn, it overwrites the direction that TurningStateUpdate
            // is using, and the turn's completion step then resets it to 0.
            _internalStateData.RequestedTurnDirection = turnDirection;
        }

        /// <summary>
        /// The offset is added to the elapsed firing time, so a positive value starts the animation
        /// partway through.
        /// </summary>
        public void Fire(float animationTimeOffset) {
            _internalStateData.FireRequested = true;
            _internalStateData.RequestedFireAnimationTimeOffset = animationTimeOffset;
        }

        #endregion

        #region Auxiliary Methods - InternalStateData

        private void InitializeInternalStateData() {
            _internalStateData = new InternalStateData();
        }

        #endregion

        #region Auxiliary Methods - InternalStateMachine

        /// <summary>
        /// Builds Idle, Turning and Firing states. Turning and Firing have per-frame updates; Idle
        /// only sets its sprite on entry.
        /// </summary>
        private void InitializeInternalStateMachine() {
            var builder = new StateMachineBuilder(new TransitionFactory());

            var idleState = builder.CreateState("Idle", IdleStateBegin, null, null);
            var turningState = builder.CreateState("Turnig", TurningStateBegin, TurningStateUpdate, null);
            var firingState = builder.CreateState("Firing", FiringStateBegin, FiringStateUpdate, null);

            // No transition links Turning and Firing directly, so a request made in one of them
            // waits until the machine is back in Idle.
            builder.AddTransition(idleState, turningState, CanSwitchFromIdleToTurning);
            builder.AddTransition(idleState, firingState, CanSwitchFromIdleToFiring);
            builder.AddTransition(turningState, idleState, CanSwitchFromTurningToIdle);
            builder.AddTransition(firingState, idleState, CanSwitchFromFiringToIdle);

            _internalStateMachine = builder.GetStateMachine();
            _internalStateMachine.Run();
        }

        #region InternalStateMachine

        /// <summary>
        /// Needs a nonzero direction as well as the flag. Each completed turn resets the direction
        /// to 0, so a request made during a turn does not start another one until Turn is called
        /// again.
        /// </summary>
        private bool CanSwitchFromIdleToTurning() {
            return _internalStateData.TurnRequested
                   && _internalStateData.RequestedTurnDirection != 0;
        }

        private bool CanSwitchFromIdleToFiring() {
            return _internalStateData.FireRequested;
        }

        /// <summary>
        /// Holds only after TurningStateUpdate has copied the target into the current index. With a
        /// cycle count of 1 the target already equals the current index, so the condition holds as
        /// soon as turning begins.
        /// </summary>
        private bool CanSwitchFromTurningToIdle() {
            return _internalStateData.CurrentDirectionIndex == _internalStateData.TargetDirectionIndex;
        }

        /// <summary>
        /// Firing ends once the elapsed animation time, including the requested offset, reaches the
        /// fire animation's total length.
        /// </summary>
        private bool CanSwitchFromFiringToIdle() {
            return _internalStateData.CurrentFireAnimationTime >= _fireAnimation.WholeAnimationTime;
        }

        #region StateBegin

        /// <summary>
        /// Shows the resting sprite on every return to Idle and on the machine's first entry into
        /// Idle.
        /// </summary>
        private void IdleStateBegin() {
            SetSprite(SpriteNameForIdle(_internalStateData.CurrentDirectionIndex));
        }

        /// <summary>
        /// Clearing the flag here consumes the request, so one Turn call produces at most one step.
        /// </summary>
        private void TurningStateBegin() {
            _internalStateData.TurnRequested = false;
            _internalStateData.CurrentStateBeginTimeStamp = Time.time;
            // Target is one step from the current index, wrapped by the cycle count, e.g. 3 + 1
            // with a count of 4 gives 0.
            _internalStateData.TargetDirectionIndex =
                Math1D.IndexModulo(_internalStateData.CurrentDirectionIndex + _internalStateData.RequestedTurnDirection,
                                   _fullCycleRotationCount);
        }

        #endregion

        #region StateUpdate

        /// <summary>
        /// The frame index grows with elapsed time: after 0.05 s it is floor(3 * 0.05 / 0.1) = 1,
        /// and from 0.1 s on it is 3 or more, which completes the turn.
        /// </summary>
        private void TurningStateUpdate() {
            var currentStateTimeOffset = Time.time - _internalStateData.CurrentStateBeginTimeStamp;
            var animationStepIndex =
                Mathf.FloorToInt(RotationAnimationFrameCount * currentStateTimeOffset / TargetRotationAnimationTime);

            // Completion commits the new direction and clears the turn direction, which makes the
            // Turning-to-Idle condition true.
            if (animationStepIndex >= RotationAnimationFrameCount) {
                _internalStateData.CurrentDirectionIndex = _internalStateData.TargetDirectionIndex;
                _internalStateData.RequestedTurnDirection = 0;
                SetSprite(SpriteNameForIdle(_internalStateData.CurrentDirectionIndex));
                return;
            }

            int direction0;
            int direction1;

            // Turning sprites are named with the lower-to-higher counterclockwise pair, so a
            // clockwise turn from 2 to 1 uses the "12" frames in reverse order, with steps 2, 1,
            // 0.
            if (_internalStateData.RequestedTurnDirection == 1) {
                direction0 = _internalStateData.CurrentDirectionIndex;
                direction1 = _internalStateData.TargetDirectionIndex;
            } else {
                direction0 = _internalStateData.TargetDirectionIndex;
                direction1 = _internalStateData.CurrentDirectionIndex;
                animationStepIndex = RotationAnimationFrameCount - animationStepIndex - 1;
            }

            SetSprite(SpriteNameForTurning(direction0, direction1, animationStepIndex));
        }

        /// <summary>
        /// Consumes the fire request and records when this state started for the timing in
        /// FiringStateUpdate.
        /// </summary>
        private void FiringStateBegin() {
            _internalStateData.FireRequested = false;
            _internalStateData.CurrentStateBeginTimeStamp = Time.time;
        }

        private void FiringStateUpdate() {
            // Equals elapsed time plus the requested offset, e.g. begin 10.0, offset 0.2, now 10.1
            // gives 0.3.
            _internalStateData.CurrentFireAnimationTime = Time.time
                                                          - (_internalStateData.CurrentStateBeginTimeStamp
                                                             - _internalStateData.RequestedFireAnimationTimeOffset);
            // The fire animation maps the elapsed time to a frame index, which forms the "_f" part
            // of the sprite name.
            var stepIndex = _fireAnimation.GetFrameIndex(_internalStateData.CurrentFireAnimationTime);
            SetSprite(SpriteNameForFiring(_internalStateData.CurrentDirectionIndex,
                                          stepIndex));
        }

        #endregion

        #endregion

        #region InternalStateData

        /// <summary>
        /// Mutable request and progress values. CurrentStateBeginTimeStamp is shared by the turning
        /// and firing states, and each state's begin callback overwrites it.
        /// </summary>
        private class InternalStateData {
            #region Constructor

            public InternalStateData() {
            }

            #endregion

            #region Properties

            public float CurrentStateBeginTimeStamp { get; set; }

            #region Turning

            public bool TurnRequested { get; set; }

            public int RequestedTurnDirection { get; set; }

            public int CurrentDirectionIndex { get; set; }

            public int TargetDirectionIndex { get; set; }

            #endregion

            #region Firing

            public bool FireRequested { get; set; }

            public float RequestedFireAnimationTimeOffset { get; set; }

            public float CurrentFireAnimationTime { get; set; }

            #endregion

            #endregion
        }

        #endregion

        #endregion

        #region Auxiliary Methods - Actions

        #region SetDirection

        private string SpriteNameForIdle(int direction) {
            return string.Format(StaticSpriteNamePattern, _spriteNamePrefix,
                                 _fullCycleRotationCount,
                                 DirectionToString(direction));
        }

        #endregion

        #region Turn

        private string SpriteNameForTurning(int direction0, int direction1, int stepIndex) {
            return string.Format(RotatingSpriteNamePattern, _spriteNamePrefix,
                                 _fullCycleRotationCount,
                                 DirectionToString(direction0),
                                 DirectionToString(direction1),
                                 stepIndex);
        }

        #endregion

        #region Fire

        private string SpriteNameForFiring(int direction, int stepIndex) {
            return string.Format(FiringSpriteNamePattern, _spriteNamePrefix,
                                 _fullCycleRotationCount,
                                 DirectionToString(direction),
                                 stepIndex);
        }

        #endregion

        /// <summary>
        /// The dictionary indexer throws when the name is absent. The exception is logged and then
        /// rethrown with `throw;`, which keeps the original stack trace for the caller, usually
        /// Update or SetDirection.
        /// </summary>
        private void SetSprite(string spriteName) {
            try {
                _spriteRenderer.sprite = _sprites[spriteName];
            }
            catch (Exception ex) {
                LogDispatcher.Log(ex);
                throw;
            }
        }

        #endregion

        #region Auxiliary Methods

        /// <summary>
        /// Directions appear in sprite names as plain decimal integers, which is why two indices
        /// concatenate into "12".
        /// </summary>
        private string DirectionToString(int directionIndex) {
            return directionIndex.ToString();
        }

        #endregion
    }
}
