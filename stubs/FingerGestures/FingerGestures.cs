// Stand-in for the FingerGestures library: the recognizers mark the objects that take a gesture,
// and the Player (the host's input) sends OnTap, OnDrag and OnPinch to them with these gestures.
using UnityEngine;

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class TapRecognizer : MonoBehaviour { }

public class DragRecognizer : MonoBehaviour { }

public class PinchRecognizer : MonoBehaviour { }

public class TapGesture
{
    public Vector2 Position;
}

public class DragGesture
{
    public ContinuousGesturePhase Phase;
    public Vector2 StartPosition;
    public Vector2 DeltaMove;
}

public class PinchGesture
{
    public ContinuousGesturePhase Phase;
    public Vector2 Position;
    public float Delta;
    public float Gap;
}
