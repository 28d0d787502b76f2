// Stand-in for TouchKit's touch pad recognizer (global namespace): follows one finger that lands
// inside its frame. Every move of that finger is recognized (and, when recognizeOnTouchBegan, the
// landing too); lifting it completes the gesture. A second finger landing while it is followed
// interrupts the gesture (gestureInterruptEvent), unless keepOnExtraTouch: the finger is then not
// followed any more, and no complete event comes, until every finger has lifted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TKTouchPadRecognizer : TKAbstractGestureRecognizer
{
    private readonly bool _recognizeOnTouchBegan;
    private readonly bool _keepOnExtraTouch;
    private Vector2 _lastLocation;

    public TKTouchPadRecognizer(TKRect frame, bool recognizeOnTouchBegan, bool keepOnExtraTouch)
    {
        boundaryFrame = frame;
        _recognizeOnTouchBegan = recognizeOnTouchBegan;
        _keepOnExtraTouch = keepOnExtraTouch;
    }

    public event Action<TKTouchPadRecognizer> gestureRecognizedEvent;

    public event Action<TKTouchPadRecognizer> gestureCompleteEvent;

    public event Action<TKTouchPadRecognizer> gestureInterruptEvent;

    public TKRect boundaryFrame { get; private set; }

    /// <summary>The followed finger's position in screen pixels (its last one once it has lifted).</summary>
    public Vector2 touchLocation()
    {
        return _trackingTouches.Count > 0 ? _trackingTouches[0].position : _lastLocation;
    }

    internal override bool touchesBegan(List<TKTouch> touches)
    {
        if (state == TKGestureRecognizerState.Possible)
        {
            foreach (var touch in touches)
            {
                if (boundaryFrame.contains(touch.position))
                {
                    _trackingTouches.Add(touch);
                    _lastLocation = touch.position;
                    state = _recognizeOnTouchBegan
                        ? TKGestureRecognizerState.RecognizedAndStillRecognizing
                        : TKGestureRecognizerState.Began;
                    break;
                }
            }

            return false;
        }

        if (!_keepOnExtraTouch && IsFollowing())
        {
            state = TKGestureRecognizerState.FailedOrEnded;
            var handler = gestureInterruptEvent;
            if (handler != null)
            {
                handler(this);
            }
        }

        return false;
    }

    internal override void touchesMoved(List<TKTouch> touches)
    {
        if (IsFollowing())
        {
            _lastLocation = _trackingTouches[0].position;
            state = TKGestureRecognizerState.RecognizedAndStillRecognizing;
        }
    }

    internal override void touchesEnded(List<TKTouch> touches)
    {
        _lastLocation = touches[0].position;
        var wasRecognizing = state == TKGestureRecognizerState.RecognizedAndStillRecognizing;
        state = TKGestureRecognizerState.FailedOrEnded;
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

    private bool IsFollowing()
    {
        return state == TKGestureRecognizerState.Began || state == TKGestureRecognizerState.RecognizedAndStillRecognizing;
    }
}
