// Stand-in for TouchKit's recognizer base class (global namespace). The game's own recognizers
// override touchesBegan/Moved/Ended and fireRecognizedEvent, read and set state, and fill
// _trackingTouches; those members are internal (the Stubs assembly lets Passage see them).
//
// How TouchKit drives a recognizer:
// - touchesBegan gets every touch that lands, whatever the state (its return value is not used);
// - touchesMoved gets the moved touches the recognizer tracks, unless its state is FailedOrEnded;
// - touchesEnded gets the lifted touches it tracks, whatever the state; they are then removed from
//   _trackingTouches, and a recognizer left tracking nothing goes back to Possible;
// - when the last finger lifts, every recognizer goes back to Possible with nothing tracked.
// - TouchKit.update() calls frameUpdate, for recognizers that depend on time (a long press).
// Setting state to RecognizedAndStillRecognizing or Recognized calls fireRecognizedEvent; after
// Recognized the recognizer stops tracking and goes back to Possible.
using System.Collections.Generic;
using System.Linq;

public abstract class TKAbstractGestureRecognizer
{
    internal readonly List<TKTouch> _trackingTouches = new List<TKTouch>();

    private TKGestureRecognizerState _state = TKGestureRecognizerState.Possible;

    internal TKGestureRecognizerState state
    {
        get
        {
            return _state;
        }

        set
        {
            _state = value;
            if (value == TKGestureRecognizerState.RecognizedAndStillRecognizing || value == TKGestureRecognizerState.Recognized)
            {
                fireRecognizedEvent();
            }

            if (value == TKGestureRecognizerState.Recognized)
            {
                reset();
            }
        }
    }

    internal abstract bool touchesBegan(List<TKTouch> touches);

    internal abstract void touchesMoved(List<TKTouch> touches);

    internal abstract void touchesEnded(List<TKTouch> touches);

    internal abstract void fireRecognizedEvent();

    /// <summary>Called by TouchKit.update() once a frame, for recognizers that depend on time.</summary>
    internal virtual void frameUpdate()
    {
    }

    internal void dispatchBegan(List<TKTouch> touches)
    {
        touchesBegan(touches);
    }

    internal void dispatchMoved(List<TKTouch> touches)
    {
        if (_state == TKGestureRecognizerState.FailedOrEnded)
        {
            return;
        }

        var tracked = touches.Where(t => _trackingTouches.Contains(t)).ToList();
        if (tracked.Count > 0)
        {
            touchesMoved(tracked);
        }
    }

    internal void dispatchEnded(List<TKTouch> touches)
    {
        var tracked = touches.Where(t => _trackingTouches.Contains(t)).ToList();
        if (tracked.Count == 0)
        {
            return;
        }

        touchesEnded(tracked);
        _trackingTouches.RemoveAll(t => tracked.Contains(t));
        if (_trackingTouches.Count == 0)
        {
            _state = TKGestureRecognizerState.Possible;
        }
    }

    /// <summary>Back to Possible with nothing tracked; no event is raised.</summary>
    internal void reset()
    {
        _trackingTouches.Clear();
        _state = TKGestureRecognizerState.Possible;
    }
}
