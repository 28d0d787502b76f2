/*
 * Recognizes one discrete swipe: a single finger must travel far enough and fast enough from where
 * it touched down, and then one up, down, left or right move is stored and the gesture is marked
 * Recognized. Thresholds are given in millimetres and converted to screen pixels once, in the
 * constructor. A second finger, a drag that is too slow, or lifting the finger ends the gesture as
 * failed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard.GestrueRecognizers
{
    public class SwipeTKPlayerMoveRecognizer : TKAbstractGestureRecognizer
    {
        public event EventHandler<TKPlayerMoveRecognizedEventArgs> PlayerMoveRecognized;

        private readonly float _minDistanceToConsiderAsStartMoving;
        private readonly float _minDistanceToConsiderAsFullMove;
        private readonly float _minVelocityMagnitude;

        private float _relativeTimeStamp;
        private Vector2 _relativePosition;
        public PlayerMoveDirection _playerMoveDirection;

        public SwipeTKPlayerMoveRecognizer(float minDistanceToConsiderAsStartMoving, float minDistanceToConsiderAsFullMoveInMm, float minVelocityMagnitudeInMmPerS)
        {
            // All three thresholds are converted the same way: value × (pixels per cm) × 0.1. For
            // example, at 40 px/cm, 5 mm gives 20 px and 50 mm/s gives 200 px/s.
            _minDistanceToConsiderAsStartMoving = minDistanceToConsiderAsStartMoving * TouchKit.instance.ScreenPixelsPerCm * 0.1f;
            _minDistanceToConsiderAsFullMove = minDistanceToConsiderAsFullMoveInMm * TouchKit.instance.ScreenPixelsPerCm * 0.1f;
            _minVelocityMagnitude = minVelocityMagnitudeInMmPerS * TouchKit.instance.ScreenPixelsPerCm * 0.1f;
        }

        internal override bool touchesBegan(List<TKTouch> touches)
        {
            // A touch that arrives while one is already tracked fails the gesture and drops the
            // tracked touch, so only single-finger swipes count.
            if (AnyTrackingTouchExists())
            {
                state = TKGestureRecognizerState.FailedOrEnded;
                _trackingTouches.Clear();
                return false;
            }

            if (state == TKGestureRecognizerState.Possible && touches.Count == 1)
            {
                TKTouch touch = touches[0];
                _trackingTouches.Add(touch);
                _relativeTimeStamp = Time.time;
                _relativePosition = touch.position;

                state = TKGestureRecognizerState.Began;
            }

            return false;
        }

        internal override void touchesMoved(List<TKTouch> touches)
        {
            TKTouch touch = _trackingTouches[0];
            // Distance and time are measured from touch-down, so the speed test uses the average
            // speed of the whole drag. For example, 30 px in 0.1 s is 300 px/s, which passes a 200
            // px/s minimum.
            Vector2 delta = touch.position - _relativePosition;
            float deltaT = Time.time - _relativeTimeStamp;
            float magnitude = delta.magnitude;
            // Short drags wait without failing; the speed test starts only after the start-moving
            // distance is reached.
            if (magnitude < _minDistanceToConsiderAsStartMoving)
            {
                return;
            }

            float pixelsPerS = magnitude / deltaT;
            if (pixelsPerS < _minVelocityMagnitude)
            {
                state = TKGestureRecognizerState.FailedOrEnded;
                return;
            }

            // Between the start distance and the full-move distance, the drag is still tested for
            // speed but is not yet recognized.
            if (magnitude < _minDistanceToConsiderAsFullMove)
            {
                return;
            }

            float absDeltaX = Mathf.Abs(delta.x);
            float absDeltaY = Mathf.Abs(delta.y);

            // The axis comes from the total displacement, but the sign comes from the latest
            // frame's deltaPosition. A zero component there, or equal axes, leaves
            // _playerMoveDirection unchanged. Since that field is not reset on touch-down, it can
            // still hold a value from an earlier gesture.
            if (absDeltaX > absDeltaY)
            {
                if (touch.deltaPosition.x < 0)
                    _playerMoveDirection = PlayerMoveDirection.Left;
                else if (touch.deltaPosition.x > 0)
                    _playerMoveDirection = PlayerMoveDirection.Right;
            }
            else if (absDeltaX < absDeltaY)
            {
                if (touch.deltaPosition.y < 0)
                    _playerMoveDirection = PlayerMoveDirection.Down;
                else if (touch.deltaPosition.y > 0)
                    _playerMoveDirection = PlayerMoveDirection.Up;
            }

            state = TKGestureRecognizerState.Recognized;
        }

        internal override void touchesEnded(List<TKTouch> touches)
        {
            state = TKGestureRecognizerState.FailedOrEnded;
        }

        internal override void fireRecognizedEvent()
        {
            EventHandler<TKPlayerMoveRecognizedEventArgs> handler = PlayerMoveRecognized;
            if (handler != null)
            {
                handler(this, new TKPlayerMoveRecognizedEventArgs()
                {
                    MoveDirection = _playerMoveDirection
                });
            }
        }

        /// <summary>
        /// Returns true as soon as the enumeration yields one element.
        /// </summary>
        private bool AnyTrackingTouchExists()
        {
            foreach (var trackingTouch in _trackingTouches)
            {
                return true;
            }
            return false;
        }
    }
}
