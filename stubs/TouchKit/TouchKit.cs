// Stand-in for TouchKit (prime31, global namespace): there is no touch screen, so the host or a
// test feeds the touches, one change at a time, through TouchKit.touchBegan / touchMoved /
// touchEnded. Each call is dispatched at once to the recognizers added with addGestureRecognizer.
// TouchKit.update(), called once a frame, lets a recognizer that depends on time (a long press held
// still) see the time pass.
// Positions are screen pixels; designTimeResolution is the screen size, so a TKRect is in the same
// pixels as the touches.
using System.Collections.Generic;
using UnityEngine;

public enum TKGestureRecognizerState
{
    Possible,
    Began,
    FailedOrEnded,
    RecognizedAndStillRecognizing,
    Recognized,
}

/// <summary>One finger on the screen. The same object is updated while the finger stays down.</summary>
public class TKTouch
{
    internal TKTouch(int fingerId, Vector2 position)
    {
        this.fingerId = fingerId;
        this.position = position;
        deltaPosition = Vector2.zero;
    }

    public int fingerId { get; private set; }

    public Vector2 position { get; internal set; }

    /// <summary>Movement since the previous call for this finger.</summary>
    public Vector2 deltaPosition { get; internal set; }
}

/// <summary>A rectangle in screen pixels: x, y is its lower-left corner.</summary>
public struct TKRect
{
    public float x;
    public float y;
    public float width;
    public float height;

    public TKRect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    /// <summary>Edges included.</summary>
    public bool contains(Vector2 point)
    {
        return point.x >= x && point.x <= x + width && point.y >= y && point.y <= y + height;
    }
}

public class TouchKit
{
    private static TouchKit _instance;

    private readonly List<TKAbstractGestureRecognizer> _recognizers = new List<TKAbstractGestureRecognizer>();

    private readonly Dictionary<int, TKTouch> _touches = new Dictionary<int, TKTouch>();

    private TouchKit()
    {
        designTimeResolution = new Vector2(Screen.width, Screen.height);
        ScreenPixelsPerCm = 160f / 2.54f;
    }

    public static TouchKit instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TouchKit();
            }

            return _instance;
        }
    }

    /// <summary>The screen size in pixels.</summary>
    public Vector2 designTimeResolution { get; set; }

    /// <summary>Screen pixels in one centimetre: a 160 dpi screen unless the host sets it.</summary>
    public float ScreenPixelsPerCm { get; set; }

    public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        if (recognizer != null && !instance._recognizers.Contains(recognizer))
        {
            instance._recognizers.Add(recognizer);
        }
    }

    /// <summary>A recognizer not added, or null, is ignored.</summary>
    public static void removeGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        if (recognizer != null && instance._recognizers.Remove(recognizer))
        {
            recognizer.reset();
        }
    }

    /// <summary>
    /// A finger lands at position (screen pixels). A finger already down is lifted first.
    /// </summary>
    public static void touchBegan(int fingerId, Vector2 position)
    {
        var kit = instance;
        if (kit._touches.ContainsKey(fingerId))
        {
            touchEnded(fingerId, kit._touches[fingerId].position);
        }

        var touch = new TKTouch(fingerId, position);
        kit._touches[fingerId] = touch;
        var touches = new List<TKTouch> { touch };
        foreach (var recognizer in kit._recognizers.ToArray())
        {
            recognizer.dispatchBegan(touches);
        }
    }

    /// <summary>A finger that is down moves to position. A finger not down is ignored.</summary>
    public static void touchMoved(int fingerId, Vector2 position)
    {
        var kit = instance;
        TKTouch touch;
        if (!kit._touches.TryGetValue(fingerId, out touch))
        {
            return;
        }

        touch.deltaPosition = position - touch.position;
        touch.position = position;
        var touches = new List<TKTouch> { touch };
        foreach (var recognizer in kit._recognizers.ToArray())
        {
            recognizer.dispatchMoved(touches);
        }
    }

    /// <summary>A finger that is down lifts at position. A finger not down is ignored.</summary>
    public static void touchEnded(int fingerId, Vector2 position)
    {
        var kit = instance;
        TKTouch touch;
        if (!kit._touches.TryGetValue(fingerId, out touch))
        {
            return;
        }

        touch.deltaPosition = position - touch.position;
        touch.position = position;
        kit._touches.Remove(fingerId);
        var touches = new List<TKTouch> { touch };
        foreach (var recognizer in kit._recognizers.ToArray())
        {
            recognizer.dispatchEnded(touches);
        }

        // With no finger left down every recognizer may start again.
        if (kit._touches.Count == 0)
        {
            foreach (var recognizer in kit._recognizers.ToArray())
            {
                recognizer.reset();
            }
        }
    }

    /// <summary>Once a frame: lets recognizers that depend on time (TKLongPressRecognizer) check it.</summary>
    public static void update()
    {
        foreach (var recognizer in instance._recognizers.ToArray())
        {
            recognizer.frameUpdate();
        }
    }

    /// <summary>The fingers down now.</summary>
    public static int touchCount
    {
        get { return instance._touches.Count; }
    }

    public static void removeAllGestureRecognizers()
    {
        foreach (var recognizer in instance._recognizers)
        {
            recognizer.reset();
        }

        instance._recognizers.Clear();
    }
}
