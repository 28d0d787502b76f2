/*
 * Input reaches the player along two paths picked by GameControllerTypeProvider. In touch mode,
 * OnEnable builds three TouchKit recognizers whose events call the request methods, and OnDisable
 * removes them. In keyboard mode, Update polls the keys every frame. Both paths end in Move, Stop,
 * Turn, TurnAround or Shoot, each of which checks CanControl and then sends a fresh request object
 * to the current player. A request made while control is off is dropped, not kept for later.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.GestrueRecognizers;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling
{
    /// <summary>
    /// Turns the player's input into requests to PlayerBoardObjectBehavior.Current. With touch, a
    /// drag steers like a stick (a new direction moves, lifting the finger stops), a long press
    /// charges and throws a shuriken and a double tap turns the player around. With the keyboard,
    /// the arrows move (releasing the last one stops), Return held shoots and Space turns around.
    /// Requests go out only while enabled and while PlayerControllerActivityManager is active.
    /// </summary>
    public class PlayerControllerBehavior : MonoBehaviour
    {
        /// <summary>
        /// Swipestick thresholds, as fractions of the screen diagonal.
        /// </summary>
        private const float SwipestickMinDistanceInDiagRatio = 0.02f;
        private const float SwipestickMinVelocityInDiagRatioPerS = 0.2f;

        /// <summary>
        /// MoveKeys and MoveKeyDirections are parallel: the key at index i moves the player in the
        /// direction at index i, so both arrays must keep the same length and order.
        /// </summary>
        private static readonly KeyCode[] MoveKeys = { KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow };
        private static readonly Vector2[] MoveKeyDirections = { Vector2.right, Vector2.up, Vector2.left, Vector2.down };

        private SwipestickTKPlayerMoveRecognizer _moveRecognizer;
        private TKLongPressRecognizer _shootRecognizer;
        private TKTapRecognizer _turnRecognizer;

        /// <summary>
        /// Set by the most recent Awake; OnDestroy clears it only if it still points to this
        /// instance, so destroying an older controller cannot wipe out a newer one.
        /// </summary>
        public static PlayerControllerBehavior Current { get; private set; }

        /// <summary>
        /// Set by tutorials that must not let the player turn yet.
        /// </summary>
        public bool TurningDisabled { get; set; }

        private static PlayerBoardObjectBehavior Player
        {
            get { return PlayerBoardObjectBehavior.Current; }
        }

        private bool CanControl
        {
            // Checked by every request method; Player is read fresh each time, so a request made
            // before a player exists is dropped rather than failing on null.
            get { return enabled && PlayerControllerActivityManager.Instance.IsActive && Player != null; }
        }

        private void Awake()
        {
            Current = this;
        }

        private void OnDestroy()
        {
            if (Current == this)
            {
                Current = null;
            }
        }

        private void OnEnable()
        {
            // The controller type is read only here, when the component is enabled; keyboard mode
            // builds no recognizers and relies on Update instead.
            if (GameControllerTypeProvider.GameControllerType != GameControllerType.Touch)
            {
                return;
            }

            _moveRecognizer = new SwipestickTKPlayerMoveRecognizer(SwipestickMinDistanceInDiagRatio, SwipestickMinVelocityInDiagRatioPerS);
            _moveRecognizer.PlayerMoveRecognized += MoveRecognizer_PlayerMoveRecognized;
            _moveRecognizer.PlayerStopRecognized += MoveRecognizer_PlayerStopRecognized;
            TouchKit.addGestureRecognizer(_moveRecognizer);

            _shootRecognizer = new TKLongPressRecognizer();
            _shootRecognizer.gestureRecognizedEvent += ShootRecognizer_gestureRecognizedEvent;
            _shootRecognizer.gestureCompleteEvent += ShootRecognizer_gestureCompleteEvent;
            TouchKit.addGestureRecognizer(_shootRecognizer);

            _turnRecognizer = new TKTapRecognizer();
            _turnRecognizer.numberOfTapsRequired = 2;
            _turnRecognizer.gestureRecognizedEvent += TurnRecognizer_gestureRecognizedEvent;
            TouchKit.addGestureRecognizer(_turnRecognizer);
        }

        private void OnDisable()
        {
            // Each recognizer is checked for null because keyboard mode never created them;
            // unsubscribing and nulling the field lets the next OnEnable build fresh ones without
            // doubled handlers.
            if (_moveRecognizer != null)
            {
                _moveRecognizer.PlayerMoveRecognized -= MoveRecognizer_PlayerMoveRecognized;
                _moveRecognizer.PlayerStopRecognized -= MoveRecognizer_PlayerStopRecognized;
                TouchKit.removeGestureRecognizer(_moveRecognizer);
                _moveRecognizer = null;
            }

            if (_shootRecognizer != null)
            {
                _shootRecognizer.gestureRecognizedEvent -= ShootRecognizer_gestureRecognizedEvent;
                _shootRecognizer.gestureCompleteEvent -= ShootRecognizer_gestureCompleteEvent;
                TouchKit.removeGestureRecognizer(_shootRecognizer);
                _shootRecognizer = null;
            }

            if (_turnRecognizer != null)
            {
                _turnRecognizer.gestureRecognizedEvent -= TurnRecognizer_gestureRecognizedEvent;
                TouchKit.removeGestureRecognizer(_turnRecognizer);
                _turnRecognizer = null;
            }
        }

        private void Update()
        {
            // Keys are polled every frame because Unity reports a key going down or up only during
            // the frame it happens.
            if (GameControllerTypeProvider.GameControllerType == GameControllerType.Keyboard)
            {
                ObserveKeyboard();
            }
        }

        #region Requests

        public void Move(Vector2 direction)
        {
            if (!CanControl) return;

            // Direct input never asks for a move option; only replays pass a recorded one.
            Player.RequestMove(new PlayerMoveRequest(direction, RequestedPlayerMoveOption.None));
        }

        public void Stop()
        {
            if (!CanControl) return;

            var request = new PlayerStopRequest();
            request.Enable();
            Player.RequestStop(request);
        }

        public void Turn(Vector2 direction)
        {
            // TurningDisabled blocks TurnAround too, since TurnAround goes through this method.
            if (!CanControl || TurningDisabled) return;

            var request = new PlayerTurnRequest();
            request.Enable(direction);
            Player.RequestTurn(request);
        }

        /// <summary>
        /// Turns the player to face the opposite way.
        /// </summary>
        public void TurnAround()
        {
            if (!CanControl || Player.FacingDirection == null || !Player.FacingDirection.IsDefined) return;

            // Negating the facing vector gives the opposite direction; facing right (1, 0) turns
            // to (-1, 0).
            Turn(-Player.FacingDirection.Value);
        }

        public void Shoot(RequestedPlayerShootMode mode)
        {
            if (!CanControl) return;

            var request = new PlayerShootRequest();
            request.Enable(mode);
            Player.RequestShoot(request);
        }

        #endregion

        #region Keyboard

        private void ObserveKeyboard()
        {
            // Each move key pressed this frame sends its own Move, in array order right, up, left,
            // down, so pressing two keys in one frame sends two requests.
            for (int i = 0; i < MoveKeys.Length; i++)
            {
                if (Input.GetKeyDown(MoveKeys[i]))
                {
                    Move(MoveKeyDirections[i]);
                }
            }

            bool anyMoveKeyReleased = false;
            bool anyMoveKeyHeld = false;
            for (int i = 0; i < MoveKeys.Length; i++)
            {
                anyMoveKeyReleased |= Input.GetKeyUp(MoveKeys[i]);
                anyMoveKeyHeld |= Input.GetKey(MoveKeys[i]);
            }

            // Stop goes out only when a move key went up this frame and none is still held:
            // holding right and up, then releasing up, sends no Stop and no new Move for right.
            if (anyMoveKeyReleased && !anyMoveKeyHeld)
            {
                Stop();
            }

            // Return acts as a held trigger: pressing it turns continuous shooting on and
            // releasing it turns it off, the same pair of requests the long press sends.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                Shoot(RequestedPlayerShootMode.ContinuousShootOn);
            }

            if (Input.GetKeyUp(KeyCode.Return))
            {
                Shoot(RequestedPlayerShootMode.ContinuousShootOff);
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                TurnAround();
            }
        }

        #endregion

        #region Touch

        private void MoveRecognizer_PlayerMoveRecognized(object sender, SwipestickPlayerMoveRecognizedEventArgs e)
        {
            Move(e.Direction);
        }

        private void MoveRecognizer_PlayerStopRecognized(object sender, EventArgs e)
        {
            Stop();
        }

        private void ShootRecognizer_gestureRecognizedEvent(TKLongPressRecognizer recognizer)
        {
            // Recognition starts continuous shooting and the gesture's completion stops it,
            // mirroring Return going down and up on the keyboard.
            Shoot(RequestedPlayerShootMode.ContinuousShootOn);
        }

        private void ShootRecognizer_gestureCompleteEvent(TKLongPressRecognizer recognizer)
        {
            Shoot(RequestedPlayerShootMode.ContinuousShootOff);
        }

        private void TurnRecognizer_gestureRecognizedEvent(TKTapRecognizer recognizer)
        {
            TurnAround();
        }

        #endregion
    }
}
