// Stand-in for TouchKit's tap recognizer (global namespace): a tap is one finger lifted within
// maxDurationForTapConsideration seconds (UnityEngine.Time.time) of landing, having moved no more
// than allowableMovementCm. numberOfTapsRequired taps in a row, each landing within
// maxDurationForTapConsideration of the previous lift, are recognized (once; counting then starts
// again).
using System;
using System.Collections.Generic;
using UnityEngine;

public class TKTapRecognizer : TKAbstractGestureRecognizer
{
    private float _beganTime;
    private Vector2 _beganPosition;
    private float _lastTapTime;
    private int _taps;

    public event Action<TKTapRecognizer> gestureRecognizedEvent;

    public int numberOfTapsRequired = 1;

    public float maxDurationForTapConsideration = 0.5f;

    public float allowableMovementCm = 1f;

    internal override bool touchesBegan(List<TKTouch> touches)
    {
        if (state == TKGestureRecognizerState.Possible)
        {
            if (_taps > 0 && Time.time - _lastTapTime > maxDurationForTapConsideration)
            {
                _taps = 0;
            }

            _trackingTouches.Add(touches[0]);
            _beganTime = Time.time;
            _beganPosition = touches[0].position;
            state = TKGestureRecognizerState.Began;
        }

        return false;
    }

    internal override void touchesMoved(List<TKTouch> touches)
    {
        var movedCm = (_trackingTouches[0].position - _beganPosition).magnitude / TouchKit.instance.ScreenPixelsPerCm;
        if (movedCm > allowableMovementCm)
        {
            _taps = 0;
            state = TKGestureRecognizerState.FailedOrEnded;
        }
    }

    internal override void touchesEnded(List<TKTouch> touches)
    {
        if (state != TKGestureRecognizerState.Began)
        {
            return;
        }

        if (Time.time - _beganTime > maxDurationForTapConsideration)
        {
            _taps = 0;
            state = TKGestureRecognizerState.FailedOrEnded;
            return;
        }

        _taps++;
        _lastTapTime = Time.time;
        if (_taps >= numberOfTapsRequired)
        {
            _taps = 0;
            state = TKGestureRecognizerState.Recognized;
        }
    }

    internal override void fireRecognizedEvent()
    {
        var handler = gestureRecognizedEvent;
        if (handler != null)
        {
            handler(this);
        }
    }
}
