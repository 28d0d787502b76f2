/*
 * Turns a single-finger drag into a series of up, down, left or right moves that can change while
 * the finger stays down. touchesBegan anchors a reference point. touchesMoved compares each
 * frame's motion with the stored direction, then measures the drag from the anchor against a 0.12
 * cm threshold. touchesEnded ends the gesture. Once a move is recognized, further checks wait
 * until the recognition interval has built up. fireRecognizedEvent reports the stored
 * _playerMoveDirection to PlayerMoveRecognized subscribers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard.GestrueRecognizers
{
    public class ContinousTKPlayerMoveRecognizer : TKAbstractGestureRecognizer
    {
        public event EventHandler<TKPlayerMoveRecognizedEventArgs> PlayerMoveRecognized;
        /// <summary>
        /// Seconds of summed frame time that must pass after a recognized move before another move
        /// frame is checked.
        /// </summary>
        private readonly float _recognitionInterval;

        private float _timer;
        /// <summary>
        /// Anchor in screen pixels; drags are measured from here, and it moves to the touch
        /// whenever the direction changes or the drag passes the threshold.
        /// </summary>
        private Vector2 _relativePoint;
        /// <summary>
        /// This field is not reset when a new touch begins, so the first move frame of a gesture is
        /// compared with the direction left by the previous gesture.
        /// </summary>
        public PlayerMoveDirection _playerMoveDirection;

        public ContinousTKPlayerMoveRecognizer(float recognitionInterval)
        {
            _recognitionInterval = recognitionInterval;
        }

        internal override bool touchesBegan(List<TKTouch> touches)
        {
            // Only the first touch is tracked; touchesBegan calls that arrive while the gesture is
            // past Possible are ignored.
            if (state == TKGestureRecognizerState.Possible)
            {
                TKTouch touch = touches[0];
                _trackingTouches.Add(touch);
                _relativePoint = touch.position;

                state = TKGestureRecognizerState.Began;
            }

            return false;
        }

        internal override void touchesMoved(List<TKTouch> touches)
        {
            if (state == TKGestureRecognizerState.Began || state == TKGestureRecognizerState.RecognizedAndStillRecognizing)
            {
                bool canReconize = false;
                // The first move after touch-down is checked at once. After a recognition, checks
                // wait for _timer to reach the interval. The timer is reset only when a move is
                // recognized, so once the interval has passed every later move frame is checked.
                if (state == TKGestureRecognizerState.Began)
                {
                    canReconize = true;
                }
                else
                {
                    _timer += Time.deltaTime;
                    if (_timer >= _recognitionInterval)
                    {
                        canReconize = true;
                    }
                }

                if (canReconize)
                {
                    TKTouch touch = touches[0];

                    // This frame's movement is converted to centimetres so the thresholds hold
                    // across screen densities. The absolute values pick the dominant axis, and the
                    // sign of deltaPosition then picks the side. Equal values, including no
                    // movement, give None.
                    float xCm = Mathf.Abs(touch.deltaPosition.x) / TouchKit.instance.ScreenPixelsPerCm;
                    float yCm = Mathf.Abs(touch.deltaPosition.y) / TouchKit.instance.ScreenPixelsPerCm;

                    PlayerMoveDirection direction = PlayerMoveDirection.None;

                    if (xCm == yCm)
                    {
                        direction = PlayerMoveDirection.None;
                    }
                    else if (xCm > yCm)
                    {
                        if (touch.deltaPosition.x < 0)
                        {
                            direction = PlayerMoveDirection.Left;
                        }
                        else
                        {
                            direction = PlayerMoveDirection.Right;
                        }
                    }
                    else if (xCm < yCm)
                    {
                        if (touch.deltaPosition.y < 0)
                        {
                            direction = PlayerMoveDirection.Down;
                        }
                        else
                        {
                            direction = PlayerMoveDirection.Up;
                        }
                    }

                    // A frame whose dominant direction differs from the stored one only replaces
                    // the stored direction and re-anchors. A move is confirmed only on a later
                    // frame that keeps the same direction.
                    if (direction != _playerMoveDirection)
                    {
                        _playerMoveDirection = direction;
                        _relativePoint = touch.position;
                        return;
                    }
                    else
                    {

                        Vector2 delta = touch.position - _relativePoint;
                        float xDeltaCm = Mathf.Abs(delta.x) / TouchKit.instance.ScreenPixelsPerCm;
                        float yDeltaCm = Mathf.Abs(delta.y) / TouchKit.instance.ScreenPixelsPerCm;
                        // Example at 50 px/cm: a drag of (30, 5) px from the anchor is 0.6 by 0.1
                        // cm. That passes 0.12, so the anchor moves to the touch, and since
                        // 0.6/0.1 = 6 is at least 2, Right is recognized. A drag that is not at
                        // least twice as long on one axis re-anchors without recognizing.
                        if (xDeltaCm > 0.12f || yDeltaCm > 0.12f)
                        {
                            _relativePoint = touch.position;
                            if (xDeltaCm > yDeltaCm)
                            {
                                // If yDeltaCm is 0, the float division gives positive infinity,
                                // which passes the ratio check. Equal deltas go to the else
                                // branch, where a ratio of 1 fails.
                                if (xDeltaCm / yDeltaCm >= 2)
                                {
                                    if (delta.x < 0)
                                    {
                                        _playerMoveDirection = PlayerMoveDirection.Left;
                                    }
                                    else
                                    {
                                        _playerMoveDirection = PlayerMoveDirection.Right;
                                    }
                                    // Restarting the timer makes the next check wait a full
                                    // interval.
                                    _timer = 0;
                                    state = TKGestureRecognizerState.RecognizedAndStillRecognizing;
                                }
                            }
                            else
                            {
                                if (yDeltaCm / xDeltaCm >= 2)
                                {
                                    if (delta.y < 0)
                                    {
                                        _playerMoveDirection = PlayerMoveDirection.Down;
                                    }
                                    else
                                    {
                                        _playerMoveDirection = PlayerMoveDirection.Up;
                                    }
                                    _timer = 0;
                                    state = TKGestureRecognizerState.RecognizedAndStillRecognizing;
                                }
                            }
                        }
                    }
                }
            }
        }

        internal override void touchesEnded(List<TKTouch> touches)
        {
            state = TKGestureRecognizerState.FailedOrEnded;
        }

        /// <summary>
        /// Sends the stored direction in a new TKPlayerMoveRecognizedEventArgs; with no subscribers
        /// nothing happens.
        /// </summary>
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
    }
}
