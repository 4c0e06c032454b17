// Stand-in for the FingerGestures 3.x plug-in: event, gesture and recognizer types with public setters; nothing is dispatched (no input device).
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    // Stored only; no touch input is processed here.
    public static GlobalTouchFilterDelegate GlobalTouchFilter { get; set; }

    // Screen density used by Centimeters(); settable by tests.
    public static float ScreenDPI { get; set; } = 160f;

    public class Finger
    {
        public Finger(int index) { Index = index; }
        public int Index { get; set; }
    }

    public class FingerList
    {
        private readonly List<Finger> fingers = new List<Finger>();

        public FingerList(params Finger[] fingers) { this.fingers.AddRange(fingers); }

        public Finger this[int index] { get { return fingers[index]; } }
    }
}

public static class FingerGesturesExtensions
{
    private const float CmPerInch = 2.54f;

    public static float Centimeters(this float valueInPixels)
    {
        float dpi = FingerGestures.ScreenDPI > 0 ? FingerGestures.ScreenDPI : 160f;
        return valueInPixels * CmPerInch / dpi;
    }

    public static Vector2 Centimeters(this Vector2 vecInPixels)
    {
        return new Vector2(vecInPixels.x.Centimeters(), vecInPixels.y.Centimeters());
    }
}

// ---- Finger events ----

public class FingerEvent
{
    public FingerGestures.Finger Finger { get; set; }
    public Vector2 Position { get; set; }
}

public class FingerDownEvent : FingerEvent { }

public class FingerUpEvent : FingerEvent { }

public enum FingerMotionPhase
{
    None = 0,
    Started,
    Updated,
    Ended,
}

public class FingerMotionEvent : FingerEvent
{
    public FingerMotionPhase Phase { get; set; }
}

// ---- Gestures ----

public class Gesture
{
    public FingerGestures.FingerList Fingers { get; set; } = new FingerGestures.FingerList();
    public Vector2 Position { get; set; }
}

public enum ContinuousGesturePhase
{
    None = 0,
    Started,
    Updated,
    Ended,
}

public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }
}

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove { get; set; }
}

public class PinchGesture : ContinuousGesture
{
    public float Delta { get; set; }
}

// ---- Recognizer components (presence is what the game checks) ----

public class GestureRecognizer : MonoBehaviour { }

/// <summary>
/// This stub is empty and never raises a drag, unlike FingerGestures, whose DragRecognizer tracks
/// finger motion and sends OnDrag with a DragGesture to its listeners.
/// </summary>
public class DragRecognizer : GestureRecognizer { }

/// <summary>
/// This stub is empty and never raises a pinch, unlike FingerGestures, whose PinchRecognizer tracks
/// two fingers and sends OnPinch with a PinchGesture.
/// </summary>
public class PinchRecognizer : GestureRecognizer { }
