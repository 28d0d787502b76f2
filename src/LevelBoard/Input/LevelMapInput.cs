/*
 * Turns dragging on the touch pad into scroll requests that carry the finger's movement since its
 * previous recognition, and horizontal game pad directions into requests for the previous or next
 * level. _tracking and _lastTouchLocation carry state between the recognitions of one touch. An
 * end or an interrupt clears _tracking, so the next touch starts from its own landing point. The
 * constructor subscribes to TouchKit and to the controller manager's events, and Release removes
 * each of those subscriptions in turn.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;

namespace Passage.Assets.Scripts.LevelBoard.Input
{
    /// <summary>
    /// Level map input: a finger dragged over the screen scrolls the map, and the game pad's
    /// d-pad or stick left and right select the previous and next level. Release must be called
    /// when the map goes away.
    /// </summary>
    public class LevelMapInput : ILevelMapInput
    {
        /// <summary>
        /// The recognizer is created once and is added to and removed from TouchKit as the same
        /// instance, so the unsubscribe calls in Release match.
        /// </summary>
        private readonly TKTouchPadRecognizer _touchPadRecognizer;
        /// <summary>
        /// Meaningful only while _tracking is true.
        /// </summary>
        private Vector2 _lastTouchLocation;
        private bool _tracking;

        public LevelMapInput()
        {
            // The pad's rect spans from the origin to the design-time resolution, so a drag
            // anywhere on that area is seen.
            _touchPadRecognizer = new TKTouchPadRecognizer(
                new TKRect(0f, 0f, TouchKit.instance.designTimeResolution.x, TouchKit.instance.designTimeResolution.y),
                true,
                false);
            _touchPadRecognizer.gestureRecognizedEvent += OnTouchPadRecognized;
            // Completion and interruption share one handler, because either one ends the current
            // drag.
            _touchPadRecognizer.gestureCompleteEvent += OnTouchPadEnded;
            _touchPadRecognizer.gestureInterruptEvent += OnTouchPadEnded;
            TouchKit.addGestureRecognizer(_touchPadRecognizer);

            // The d-pad and the left stick feed the same handler; only the sign of x is read
            // there.
            XBoxControllerManager.Instance.DPadPressed += OnDirectionPressed;
            XBoxControllerManager.Instance.LeftStickPosition += OnDirectionPressed;
        }

        public event EventHandler<ScrollRequestedEventArgs> ScrollRequested;

        public event EventHandler<SelectPreviousLevelRequestedEventArgs> SelectPreviousLevelRequested;

        public event EventHandler<SelectNextLevelRequestedEventArgs> SelectNextLevelRequested;

        public void Release()
        {
            _touchPadRecognizer.gestureRecognizedEvent -= OnTouchPadRecognized;
            _touchPadRecognizer.gestureCompleteEvent -= OnTouchPadEnded;
            _touchPadRecognizer.gestureInterruptEvent -= OnTouchPadEnded;
            TouchKit.removeGestureRecognizer(_touchPadRecognizer);

            XBoxControllerManager.Instance.DPadPressed -= OnDirectionPressed;
            XBoxControllerManager.Instance.LeftStickPosition -= OnDirectionPressed;
        }

        private void OnTouchPadRecognized(TKTouchPadRecognizer recognizer)
        {
            var location = recognizer.touchLocation();
            // The first recognition is the landing finger: it only sets the starting point.
            if (_tracking)
            {
                // Example: locations (100, 50) and then (90, 52) give a delta of (-10, 2), which
                // is raised as is.
                var delta = location - _lastTouchLocation;
                // A finger resting in place produces a zero delta, and no event is raised for it.
                if (delta != Vector2.zero)
                {
                    EventRaiser.Instance.RaiseEvent(ScrollRequested, new ScrollRequestedEventArgs(delta));
                }
            }
            // Set after the check, so the landing recognition only records the start point and
            // raises nothing.
            _tracking = true;
            _lastTouchLocation = location;
        }

        private void OnTouchPadEnded(TKTouchPadRecognizer recognizer)
        {
            _tracking = false;
        }

        private void OnDirectionPressed(object sender, EventArgs<Vector2> e)
        {
            // Directions arrive snapped to -1, 0 or 1. A push straight up or down (x = 0) raises
            // neither event, and a diagonal counts by its x alone.
            if (e.Data.x < 0f)
            {
                EventRaiser.Instance.RaiseEvent(SelectPreviousLevelRequested, new SelectPreviousLevelRequestedEventArgs());
            }
            else if (e.Data.x > 0f)
            {
                EventRaiser.Instance.RaiseEvent(SelectNextLevelRequested, new SelectNextLevelRequestedEventArgs());
            }
        }
    }
}
