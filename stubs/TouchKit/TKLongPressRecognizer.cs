// Stand-in for TouchKit's long press recognizer (global namespace): one finger held down for
// minimumPressDuration seconds (UnityEngine.Time.time), moving no more than allowableMovementCm, is
// recognized once; lifting that finger afterwards completes the gesture. Moving further before
// then fails it for this touch. Holding still sends no touch, so the time is checked on each
// TouchKit.update() call (and on each move of the finger).
using System;
using System.Collections.Generic;
using UnityEngine;

public class TKLongPressRecognizer : TKAbstractGestureRecognizer
{
    private float _beganTime;
    private Vector2 _beganPosition;

    public event Action<TKLongPressRecognizer> gestureRecognizedEvent;

    public event Action<TKLongPressRecognizer> gestureCompleteEvent;

    public float minimumPressDuration = 0.5f;

    public float allowableMovementCm = 1f;

    internal override bool touchesBegan(List<TKTouch> touches)
    {
        if (state == TKGestureRecognizerState.Possible)
        {
            _trackingTouches.Add(touches[0]);
            _beganTime = Time.time;
            _beganPosition = touches[0].position;
            state = TKGestureRecognizerState.Began;
        }

        return false;
    }

    internal override void touchesMoved(List<TKTouch> touches)
    {
        if (state != TKGestureRecognizerState.Began)
        {
            return;
        }

        var movedCm = (_trackingTouches[0].position - _beganPosition).magnitude / TouchKit.instance.ScreenPixelsPerCm;
        if (movedCm > allowableMovementCm)
        {
            state = TKGestureRecognizerState.FailedOrEnded;
            return;
        }

        frameUpdate();
    }

    internal override void touchesEnded(List<TKTouch> touches)
    {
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

    internal override void frameUpdate()
    {
        if (state == TKGestureRecognizerState.Began && Time.time - _beganTime >= minimumPressDuration)
        {
            state = TKGestureRecognizerState.RecognizedAndStillRecognizing;
        }
    }
}
