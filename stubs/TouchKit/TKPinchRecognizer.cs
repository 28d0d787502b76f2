// Stand-in for TouchKit's pinch recognizer (global namespace): two tracked fingers. Each move of
// either finger is recognized, with deltaScale the change in the distance between the fingers
// since the previous move, as a fraction of their distance when the second finger landed (the sum
// over a pinch is the whole scale change minus one). Lifting either finger completes the pinch;
// the finger left down stays tracked, and a new second finger starts another pinch.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TKPinchRecognizer : TKAbstractGestureRecognizer
{
    private float _initialDistance;
    private float _previousDistance;

    public event Action<TKPinchRecognizer> gestureRecognizedEvent;

    public event Action<TKPinchRecognizer> gestureCompleteEvent;

    public float deltaScale { get; private set; }

    /// <summary>The point midway between the tracked fingers, in screen pixels.</summary>
    public Vector2 touchLocation()
    {
        if (_trackingTouches.Count == 0)
        {
            return Vector2.zero;
        }

        var sum = Vector2.zero;
        foreach (var touch in _trackingTouches)
        {
            sum += touch.position;
        }

        return sum / _trackingTouches.Count;
    }

    internal override bool touchesBegan(List<TKTouch> touches)
    {
        if (state != TKGestureRecognizerState.Possible)
        {
            return false;
        }

        foreach (var touch in touches)
        {
            if (_trackingTouches.Count < 2)
            {
                _trackingTouches.Add(touch);
            }
        }

        if (_trackingTouches.Count == 2)
        {
            _initialDistance = Distance();
            _previousDistance = _initialDistance;
            deltaScale = 0f;
            state = TKGestureRecognizerState.Began;
        }

        return false;
    }

    internal override void touchesMoved(List<TKTouch> touches)
    {
        if (_trackingTouches.Count < 2 || _initialDistance <= 0f)
        {
            return;
        }

        if (state != TKGestureRecognizerState.Began && state != TKGestureRecognizerState.RecognizedAndStillRecognizing)
        {
            return;
        }

        var distance = Distance();
        deltaScale = (distance - _previousDistance) / _initialDistance;
        _previousDistance = distance;
        state = TKGestureRecognizerState.RecognizedAndStillRecognizing;
    }

    internal override void touchesEnded(List<TKTouch> touches)
    {
        var wasRecognizing = state == TKGestureRecognizerState.RecognizedAndStillRecognizing;
        deltaScale = 0f;
        state = TKGestureRecognizerState.Possible;
        if (wasRecognizing)
        {
            var handler = gestureCompleteEvent;
            if (handler != null)
            {
                handler(this);
            }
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

    private float Distance()
    {
        return (_trackingTouches[1].position - _trackingTouches[0].position).magnitude;
    }
}
