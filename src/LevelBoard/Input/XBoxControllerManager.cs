/*
 * Polls the game pad once per frame in Update. Buttons are read as key-down events, the d-pad
 * through raw axes and the left stick through smoothed axes. ToDirection snaps both to -1, 0 or 1
 * per axis. An event fires only when the snapped direction changes to a non-zero value, so a held
 * push raises one event, and moving to another direction or back through the centre raises again.
 * Instance creates a persistent object on first access, and OnDestroy clears it so that the next
 * access creates a fresh one.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Turns a game pad's buttons A, B and Y, its d-pad and its left stick into events. A d-pad or
    /// stick event fires once per push, with the pushed direction (x and y each -1, 0 or 1).
    /// </summary>
    public class XBoxControllerManager : MonoBehaviour
    {
        /// <summary>
        /// These axis names must be defined in the project's input settings, or Unity throws when
        /// they are read.
        /// </summary>
        public const string DPadXAxisName = "DPadX";
        public const string DPadYAxisName = "DPadY";
        public const string LeftStickXAxisName = "Horizontal";
        public const string LeftStickYAxisName = "Vertical";

        /// <summary>
        /// Example: 0.3 snaps to 0, 0.7 to 1, and -0.5 to -1 because the comparison is strict.
        /// </summary>
        private const float StickDeadZone = 0.5f;

        private static XBoxControllerManager _instance;

        /// <summary>
        /// The previous frame's snapped directions, kept to detect a change.
        /// </summary>
        private Vector2 _lastDPad;
        private Vector2 _lastLeftStick;

        public event EventHandler<EventArgs> ButtonAPressed;
        public event EventHandler<EventArgs> ButtonBPressed;
        public event EventHandler<EventArgs> ButtonYPressed;
        public event EventHandler<EventArgs<Vector2>> DPadPressed;
        public event EventHandler<EventArgs<Vector2>> LeftStickPosition;

        /// <summary>
        /// Created on first use and kept across scene loads.
        /// </summary>
        public static XBoxControllerManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    var gameObject = new GameObject("XBoxControllerManager");
                    // A freshly created GameObject is a root object, so it can be kept across
                    // scene loads this way.
                    DontDestroyOnLoad(gameObject);
                    _instance = gameObject.AddComponent<XBoxControllerManager>();
                }
                return _instance;
            }
        }

        private void Update()
        {
            // GetKeyDown is true only in the frame the button goes down, so holding a button
            // raises one event.
            if (Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                EventRaiser.Instance.RaiseEvent(ButtonAPressed, EventArgs.Empty);
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                EventRaiser.Instance.RaiseEvent(ButtonBPressed, EventArgs.Empty);
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton3))
            {
                EventRaiser.Instance.RaiseEvent(ButtonYPressed, EventArgs.Empty);
            }

            var dPad = ToDirection(Input.GetAxisRaw(DPadXAxisName), Input.GetAxisRaw(DPadYAxisName));
            // Example: the stick going from (0, 0) to (1, 0) raises (1, 0); holding it raises
            // nothing; moving on to (1, 1) raises (1, 1); going back to (0, 0) raises nothing.
            if (dPad != _lastDPad && dPad != Vector2.zero)
            {
                EventRaiser.Instance.RaiseEvent(DPadPressed, new EventArgs<Vector2>(dPad));
            }
            // Stored even when zero, so that returning to the centre lets the next push fire.
            _lastDPad = dPad;

            var leftStick = ToDirection(Input.GetAxis(LeftStickXAxisName), Input.GetAxis(LeftStickYAxisName));
            if (leftStick != _lastLeftStick && leftStick != Vector2.zero)
            {
                EventRaiser.Instance.RaiseEvent(LeftStickPosition, new EventArgs<Vector2>(leftStick));
            }
            _lastLeftStick = leftStick;
        }

        private void OnDestroy()
        {
            // Only the live instance clears the field, so destroying a stray copy leaves Instance
            // intact.
            if (_instance == this)
            {
                _instance = null;
            }
        }

        private static Vector2 ToDirection(float x, float y)
        {
            // Mathf.Sign would give 1 for zero, but values that small never reach it because of
            // the dead zone check.
            return new Vector2(
                Mathf.Abs(x) < StickDeadZone ? 0f : Mathf.Sign(x),
                Mathf.Abs(y) < StickDeadZone ? 0f : Mathf.Sign(y));
        }
    }
}
