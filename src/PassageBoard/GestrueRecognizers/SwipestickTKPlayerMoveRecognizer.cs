/*
 * Tracks a single finger as a swipe stick. Each move is logged with its time, and the newest
 * position is compared with older ones to find a dominant direction. That direction is reported as
 * a unit Vector2 through PlayerMoveRecognized whenever it changes to a non-zero value. The
 * direction then holds until the finger lifts or a second finger touches; both raise
 * PlayerStopRecognized and fail the gesture. Thresholds are fractions of the screen diagonal,
 * converted to pixels once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard.GestrueRecognizers
{
    public class SwipestickPlayerMoveRecognizedEventArgs : EventArgs
    {
        public Vector2 Direction { get; set; }
    }

    /// <summary>
    /// Fixed-size history with the newest value at index 0. maxSize must be at least 1, because
    /// Save always writes slot 0.
    /// </summary>
    public class CircularLog<T>
    {
        private readonly int _maxSizeMinusOne;
        private readonly T[] _log;

        public CircularLog(int maxSize)
        {
            MaxSize = maxSize;
            _maxSizeMinusOne = maxSize - 1;
            _log = new T[maxSize];
        }

        public int Size { get; private set; }
        public int MaxSize { get; private set; }
        public bool IsFull
        {
            get { return Size == MaxSize; }
        }
        /// <summary>
        /// Reads any array slot without checking Size, so indexes at or above Size return old or
        /// default values.
        /// </summary>
        public T this[int index]
        {
            get { return _log[index]; }
        }

        public void Reset()
        {
            // Only the count is cleared; old values stay in the array.
            Size = 0;
        }

        public void Save(T value)
        {
            // Shifts every slot up by one and drops the oldest. For example, with MaxSize 3,
            // saving a, b, c and d leaves d, c, b with Size 3.
            for (int i = _maxSizeMinusOne; i > 0; i--)
            {
                _log[i] = _log[i - 1];
            }
            _log[0] = value;
            if (Size < MaxSize)
            {
                Size++;
            }
        }
    }

    public class SwipestickTKPlayerMoveRecognizer : TKAbstractGestureRecognizer
    {
        public event EventHandler<SwipestickPlayerMoveRecognizedEventArgs> PlayerMoveRecognized;
        public event EventHandler<EventArgs> PlayerStopRecognized;

        private struct TouchLogEntry
        {
            public static readonly TouchLogEntry Zero = new TouchLogEntry();

            public float Time;
            public Vector2 Position;

            public TouchLogEntry(float time, Vector2 position)
            {
                Time = time;
                Position = position;
            }
        }

        private readonly float _minDistanceInPx;
        private readonly float _minDistanceInPxSqr;
        private readonly float _minVelocityPxs;
        private readonly float _maxLogWindowTime;

        private CircularLog<TouchLogEntry> _touchLog;
        public Vector2 _playerMoveDirection;
        private readonly SwipestickPlayerMoveRecognizedEventArgs _moveRecognizedEventArgs;
        private readonly EventArgs _stopRecognizedEventArgs;

        public SwipestickTKPlayerMoveRecognizer(float minDistanceInDiagRatio, float minVelocityInDiagRatioPerS)
        {
            var screenSize = new Vector2(Screen.width, Screen.height);
            var diagSize = screenSize.magnitude;
            _minDistanceInPx = minDistanceInDiagRatio * diagSize;
            _minVelocityPxs = minVelocityInDiagRatioPerS * diagSize;

            _minDistanceInPxSqr = _minDistanceInPx * _minDistanceInPx;
            // Longest time a move of the minimum distance may take at the minimum speed. The
            // diagonal cancels out, so this equals the distance ratio divided by the velocity
            // ratio. For example, on 1920×1080 (diagonal about 2203 px), 0.05 and 0.5 give about
            // 110 px, 1101 px/s and 0.1 s.
            _maxLogWindowTime = _minDistanceInPx / _minVelocityPxs;

            // One args object of each kind is created here and reused for every raise.
            _moveRecognizedEventArgs = new SwipestickPlayerMoveRecognizedEventArgs();
            _stopRecognizedEventArgs = new EventArgs();
            _touchLog = new CircularLog<TouchLogEntry>(100);
        }

        internal override bool touchesBegan(List<TKTouch> touches)
        {
            // A second finger stops the stick: subscribers get the stop event, and the gesture
            // fails with no touch tracked.
            if (AnyTrackingTouchExists())
            {
                RaiseStopRecognized();
                state = TKGestureRecognizerState.FailedOrEnded;
                _trackingTouches.Clear();
                return false;
            }

            if (state == TKGestureRecognizerState.Possible && touches.Count == 1)
            {
                TKTouch touch = touches[0];
                _trackingTouches.Add(touch);
                // A new gesture starts with an empty log and a zero direction, so the first
                // non-zero direction always counts as a change.
                _touchLog.Reset();
                _playerMoveDirection = Vector2.zero;

                state = TKGestureRecognizerState.Began;
            }

            return false;
        }

        internal override void touchesMoved(List<TKTouch> touches)
        {
            // Logs the tracked touch rather than touches[0], keeping the history on the finger
            // that started the gesture.
            _touchLog.Save(new TouchLogEntry(Time.time, _trackingTouches[0].position));
            ObserveForSwipe();
        }

        internal override void touchesEnded(List<TKTouch> touches)
        {
            RaiseStopRecognized();
            state = TKGestureRecognizerState.FailedOrEnded;
        }

        /// <summary>
        /// Empty because events are raised directly from ObserveForSwipe and the touch handlers.
        /// </summary>
        internal override void fireRecognizedEvent()
        {
        }

        private bool AnyTrackingTouchExists()
        {
            foreach (var trackingTouch in _trackingTouches)
            {
                return true;
            }
            return false;
        }

        private Vector2 DirectionFromLog()
        {
            TouchLogEntry logEntryA = _touchLog[0];
            TouchLogEntry logEntryB = TouchLogEntry.Zero;
            Vector2 displacement = Vector2.zero;
            bool inRange = false;
            // Walks from the newest entry back in time and stops at the first entry at least the
            // minimum distance away, comparing squared lengths. If that entry is older than the
            // window, or no entry is far enough, the current direction is kept. Example with 110
            // px and 0.1 s: the newest entry is (500,300) at 1.00 s. The entry (420,290) at 0.95 s
            // is 80.6 px away and is skipped. The entry (380,285) at 0.92 s is 120.9 px away
            // within 0.08 s, so the result is right.
            for (int i = 1; i < _touchLog.Size; i++)
            {
                logEntryB = _touchLog[i];
                displacement = logEntryA.Position - logEntryB.Position;
                if (displacement.sqrMagnitude < _minDistanceInPxSqr)
                {
                    continue;
                }

                if (logEntryA.Time - logEntryB.Time > _maxLogWindowTime)
                {
                    break;
                }

                inRange = true;
                break;
            }

            if (!inRange)
            {
                return _playerMoveDirection;
            }

            float absDeltaX = Mathf.Abs(displacement.x);
            float absDeltaY = Mathf.Abs(displacement.y);

            if (absDeltaX > absDeltaY)
            {
                if (displacement.x < 0)
                {
                    return Vector2.left;
                }

                if (displacement.x > 0)
                {
                    return Vector2.right;
                }
            }
            else if (absDeltaX < absDeltaY)
            {
                if (displacement.y < 0)
                {
                    return Vector2.down;
                }

                if (displacement.y > 0)
                {
                    return Vector2.up;
                }
            }

            // Equal axis lengths give zero, which ObserveForSwipe stores without raising a move
            // event.
            return Vector2.zero;
        }

        private void ObserveForSwipe()
        {
            Vector2 direction = DirectionFromLog();
            // Events fire only on a change, so a steady swipe raises one move event. The state
            // becomes RecognizedAndStillRecognizing even when the new direction is zero.
            if (direction != _playerMoveDirection)
            {
                _playerMoveDirection = direction;
                RaiseMoveRecognizedIfNonZero();
                state = TKGestureRecognizerState.RecognizedAndStillRecognizing;
            }
        }

        private void RaiseMoveRecognizedIfNonZero()
        {
            if (_playerMoveDirection != Vector2.zero)
            {
                RaiseMoveRecognized();
            }
        }

        private void RaiseMoveRecognized()
        {
            var handler = PlayerMoveRecognized;
            if (handler != null)
            {
                // Because the args object is shared, a handler that keeps it will see Direction
                // change on later raises.
                _moveRecognizedEventArgs.Direction = _playerMoveDirection;
                handler(this, _moveRecognizedEventArgs);
            }
        }

        private void RaiseStopRecognized()
        {
            var handler = PlayerStopRecognized;
            if (handler != null)
            {
                handler(this, _stopRecognizedEventArgs);
            }
        }
    }
}
