/*
 * Turns touch gestures into camera zoom and move requests. The pinch and touch-pad recognizers are
 * either created and registered here by SetInternalTKRecognizers or handed in through
 * SetExternalTKRecognizers, and one of the two must be called before any request can be raised,
 * because Awake subscribes to nothing. Each gesture is reported as Begin on its first recognized
 * event, Ongoing on later ones and End when it completes, through ZoomRequested and MoveRequested.
 * A pinch in progress suppresses touch-pad movement. Each event reuses a single argument object,
 * so a raise overwrites the fields that handlers saw on the previous one.
 */
using Passage.Assets.Scripts.Logging;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Input
{
    public class TouchCameraInput : MonoBehaviour, ICameraInput
    {
        #region Internals
        private TKPinchRecognizer _pinchRecognizer;
        private TKTouchPadRecognizer _touchPadRecognizer;
        /// <summary>
        /// True only when SetInternalTKRecognizers created the recognizers. OnDestroy then also
        /// removes them from TouchKit, while external recognizers stay registered for whoever
        /// passed them in.
        /// </summary>
        private bool _internalRecognizers = false;

        /// <summary>
        /// Both instances are reused for every raise of their event. The raise methods overwrite
        /// their fields in place, so a handler that keeps one must copy its values.
        /// </summary>
        private ZoomRequestedEventArgs _zoomRequestedEventArgs;
        private MoveRequestedEventArgs _moveRequestedEventArgs;

        private EventSystem _eventSystem;

        /// <summary>
        /// Set on the first recognized pinch event and cleared when the pinch completes. It decides
        /// between Begin and Ongoing for zoom, and touch-pad movement is ignored while it is set.
        /// </summary>
        private bool _pinchActive;

        private bool _touchPadTouchActive;
        /// <summary>
        /// World location from the previous touch-pad event; the next move delta is measured from
        /// it.
        /// </summary>
        private Vector2 _lastTouchPadValue;
        #endregion

        public event EventHandler<ZoomRequestedEventArgs> ZoomRequested;
        public event EventHandler<MoveRequestedEventArgs> MoveRequested;

        #region MonoBehaviour
        void Awake()
        {
            _eventSystem = EventSystem.current;
            _zoomRequestedEventArgs = new ZoomRequestedEventArgs();
            _moveRequestedEventArgs = new MoveRequestedEventArgs();
        }

        /// <summary>
        /// Detaches the handlers from whichever recognizers were set, so recognizers that outlive
        /// this component stop calling into it.
        /// </summary>
        void OnDestroy()
        {
            if (_pinchRecognizer != null)
            {
                _pinchRecognizer.gestureRecognizedEvent -= _pinchRecognizer_gestureRecognizedEvent;
                _pinchRecognizer.gestureCompleteEvent -= _pinchRecognizer_gestureCompleteEvent;
            }

            if (_touchPadRecognizer != null)
            {
                _touchPadRecognizer.gestureRecognizedEvent -= _touchPadRecognizer_gestureRecognizedEvent;
                _touchPadRecognizer.gestureCompleteEvent -= _touchPadRecognizer_gestureCompleteEvent;
                _touchPadRecognizer.gestureInterruptEvent -= _touchPadRecognizer_gestureInterruptEvent;
            }

            if (_internalRecognizers)
            {
                TouchKit.removeGestureRecognizer(_pinchRecognizer);
                TouchKit.removeGestureRecognizer(_touchPadRecognizer);
            }
        }
        #endregion

        #region Public Methods
        public void SetInternalTKRecognizers()
        {
            _internalRecognizers = true;

            _pinchRecognizer = new TKPinchRecognizer();
            TouchKit.addGestureRecognizer(_pinchRecognizer);

            // The touch pad covers the rectangle from the origin to TouchKit's design-time
            // resolution.
            _touchPadRecognizer = new TKTouchPadRecognizer(new TKRect(0, 0, TouchKit.instance.designTimeResolution.x, TouchKit.instance.designTimeResolution.y), true, false);
            TouchKit.addGestureRecognizer(_touchPadRecognizer);

            SetTKRecongnizers(_pinchRecognizer, _touchPadRecognizer);
        }

        public void SetExternalTKRecognizers(TKPinchRecognizer pinchRecognizer, TKTouchPadRecognizer touchPadRecognizer)
        {
            _internalRecognizers = false;

            _pinchRecognizer = pinchRecognizer;
            _touchPadRecognizer = touchPadRecognizer;

            SetTKRecongnizers(_pinchRecognizer, _touchPadRecognizer);
        }

        /// <summary>
        /// Attaches this component's handlers to the given recognizers. A null recognizer is
        /// skipped, so it is possible to wire only pinch input or only touch-pad input.
        /// </summary>
        private void SetTKRecongnizers(TKPinchRecognizer pinchRecognizer, TKTouchPadRecognizer touchPadRecognizer)
        {
            if (pinchRecognizer != null)
            {
                _pinchRecognizer.gestureRecognizedEvent += _pinchRecognizer_gestureRecognizedEvent;
                _pinchRecognizer.gestureCompleteEvent += _pinchRecognizer_gestureCompleteEvent;
            }
            if (touchPadRecognizer != null)
            {
                _touchPadRecognizer.gestureRecognizedEvent += _touchPadRecognizer_gestureRecognizedEvent;
                _touchPadRecognizer.gestureCompleteEvent += _touchPadRecognizer_gestureCompleteEvent;
                _touchPadRecognizer.gestureInterruptEvent += _touchPadRecognizer_gestureInterruptEvent;
            }
        }
        #endregion

        #region TK Events
        private void _pinchRecognizer_gestureRecognizedEvent(TKPinchRecognizer obj)
        {
            CameraInputRequestState state;

            if (!_pinchActive)
            {
                _pinchActive = true;
                state = CameraInputRequestState.Begin;
            }
            else
            {
                state = CameraInputRequestState.Ongoing;
            }

            // Begin and Ongoing carry the pinch's scale change. They also carry the touch
            // location, converted by CameraHelper.ScreenLocationToWorldOffset, as the zoom pivot.
            RaiseZoomRequested(state, obj.deltaScale, CameraHelper.ScreenLocationToWorldOffset(obj.touchLocation()));
        }

        private void _pinchRecognizer_gestureCompleteEvent(TKPinchRecognizer obj)
        {
            _pinchActive = false;
            // End is raised with zero scale and a zero pivot, so only its state carries meaning.
            RaiseZoomRequested(CameraInputRequestState.End, 0, Vector2.zero);
        }

        private void _touchPadRecognizer_gestureRecognizedEvent(TKTouchPadRecognizer obj)
        {
            // While a pinch is active the touch pad raises nothing and does not update
            // _lastTouchPadValue.
            if (_pinchActive)
            {
                return;
            }

            CameraInputRequestState state;

            if (!_touchPadTouchActive)
            {
                _touchPadTouchActive = true;
                // Seeding the last value with the current location makes the Begin request carry a
                // zero offset.
                _lastTouchPadValue = TouchPadWorldLocation();
                state = CameraInputRequestState.Begin;
            }
            else
            {
                state = CameraInputRequestState.Ongoing;
            }

            Vector2 nextTouchLocation = TouchPadWorldLocation();

            // The offset is the previous location minus the current one, so it points opposite to
            // the finger's motion. For example, a move from (2, 3) to (2.5, 3) gives (-0.5, 0).
            Vector2 touchpadPositionOffset = _lastTouchPadValue - nextTouchLocation;
            RaiseMoveRequested(state, touchpadPositionOffset);

            _lastTouchPadValue = nextTouchLocation;
        }

        private void _touchPadRecognizer_gestureCompleteEvent(TKTouchPadRecognizer obj)
        {
            // End is raised even when every recognized event of this gesture was suppressed by a
            // pinch, so no Begin was ever sent.
            _touchPadTouchActive = false;
            RaiseMoveRequested(CameraInputRequestState.End, Vector2.zero);
        }

        private void _touchPadRecognizer_gestureInterruptEvent(TKTouchPadRecognizer obj)
        {
            // An interrupted touch-pad gesture ends the move the same way as a completed one.
            _touchPadTouchActive = false;
            RaiseMoveRequested(CameraInputRequestState.End, Vector2.zero);
        }

        /// <summary>
        /// Reads the touch pad's current location and converts it with
        /// CameraHelper.ScreenLocationToWorldOffset. It requires _touchPadRecognizer to be set.
        /// </summary>
        private Vector2 TouchPadWorldLocation()
        {
            return CameraHelper.ScreenLocationToWorldOffset(_touchPadRecognizer.touchLocation());
        }
        #endregion

        #region Raises
        private void RaiseZoomRequested(CameraInputRequestState state, float deltaScale, Vector2 pivotWorldPositionOffset)
        {
            _zoomRequestedEventArgs.State = state;
            _zoomRequestedEventArgs.DeltaScale = deltaScale;
            _zoomRequestedEventArgs.PivotWorldPositionOffset = pivotWorldPositionOffset;
            EventRaiser.Instance.RaiseEvent(ZoomRequested, _zoomRequestedEventArgs);
        }

        private void RaiseMoveRequested(CameraInputRequestState state, Vector2 deltaPosition)
        {
            _moveRequestedEventArgs.State = state;
            _moveRequestedEventArgs.DeltaPosition = deltaPosition;
            EventRaiser.Instance.RaiseEvent(MoveRequested, _moveRequestedEventArgs);
        }
        #endregion
    }
}
