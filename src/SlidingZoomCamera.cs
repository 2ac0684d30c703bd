/*
 * Moves the aerial-view camera from FingerGestures input. OnDrag only stores drag gestures, and
 * FixedUpdate applies them once per step and lets the camera coast with friction after release;
 * pinches and taps act at once in OnPinch and OnTap. interactionState arbitrates between drag and
 * pinch. Update resets that state after idle time and runs the timed flight set up by a tap or by
 * AnimateToPostion. Pinching keeps the camera above hardMinHeight, and drags and coasting stay
 * inside the height-dependent area of LimitToBounds.
 */
using UnityEngine;
using System;

/// <summary>
/// Camera over the aerial view: pans, pinch-zooms and flies to tapped points. Input acts only in
/// Map state with no NGUI object under the pointer, and rays hit layer 10 only (mask 1
/// &lt;&lt; 10).
/// </summary>
[AddComponentMenu("FingerGestures/Toolbox/Camera/Drag View")]
[RequireComponent(typeof(TapRecognizer))]
[RequireComponent(typeof(DragRecognizer))]
[RequireComponent(typeof(PinchRecognizer))]
[RequireComponent(typeof(Camera))]
public class SlidingZoomCamera : MonoBehaviour {

    /// <summary>
    /// The first instance to run Awake; later ones destroy their own game objects.
    /// </summary>
    private static SlidingZoomCamera instance;
    public ToggleButton toggleButton;
    /// <summary>
    /// Latches to true on the first fixed step that sees a drag while allowUserInput is set.
    /// </summary>
    private bool allowInteraction;
	
    public bool allowUserInput = true;
	
    public enum UserInteractionState
    {
        None,
        Rotating,
        Zooming,
        Dragging
    }
	
    /// <summary>
    /// Keeps a drag and a pinch from moving the camera together. A pinch may take over from a drag,
    /// a drag starts only from None, and Update returns the state to None 0.3 s after the last
    /// interaction.
    /// </summary>
    UserInteractionState interactionState;
    Vector3 startPosition = Vector3.zero;
    float startTime = 0f;
    float endTime = 0f;
    float progress;
    /// <summary>
    /// Seconds each flight takes, whether started by a tap or by AnimateToPostion.
    /// </summary>
    public float timeToComplete = 3.5f;
    bool isAnimatingToPosition = false;
    float totalDiffTime;
    Vector3 endPosition;
    Vector3 calculatedLookAt = Vector3.zero;
    int guiBoundsKey = 0;
    public float zoomSensitivity = 0.01f;
    /// <summary>
    /// A const so it can serve as AnimateToPostion's default height; it is also the lowest the
    /// camera goes.
    /// </summary>
    public const float hardMinHeight = 0.085f;
    /// <summary>
    /// Height at which LimitToBounds allows the narrowest area.
    /// </summary>
    public float hardMaxHeight = 1.4f;
    /// <summary>
    /// Screen point the drag follows; each fixed step advances it by the gesture's DeltaMove.
    /// </summary>
    Vector2 lastDragHitOnScreen;
    /// <summary>
    /// Drag speed in world units per second, with world x in x and world z in y, used to keep the
    /// camera gliding after the finger lifts.
    /// </summary>
    Vector2 currentDragSpeed;
	
    /// <summary>
    /// Multiplier applied on each fixed step while coasting; 0.9 leaves about 0.35 of the speed
    /// after 10 steps.
    /// </summary>
    public float dragFriction = 0.9f;
	
    /// <summary>
    /// Position at Start; pinching out moves toward it, and a tap from low down flies back to it.
    /// </summary>
    Vector3 initialPosition;
	
    Vector3 lastDistance;
	
    float lastInteractionTime;
	
    /// <summary>
    /// Latest gesture of the drag in progress, which FixedUpdate applies; it is null when no drag
    /// runs.
    /// </summary>
    DragGesture dragGesture;
	
    public static SlidingZoomCamera Instance
    {
        get
        {
            return instance;
        }
    }
	
    public Vector3 StartPosition
    {
        get { return initialPosition; }
    }
	
    public UserInteractionState InteractionState
    {
        get { return interactionState; }
        // Any state other than None also stamps the time that Update's 0.3 s reset counts from.
        set
        {
            interactionState = value;
            if (interactionState != UserInteractionState.None)
                lastInteractionTime = Time.time;
        }
    }
	
    void Awake()
    {
        guiBoundsKey = 0;

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            DestroyImmediate(gameObject);
			
        animDoneCallback = null;
    }
	
    void Start()
    {
        currentDragSpeed = Vector2.zero;
		
        initialPosition = transform.position;
		
        isAnimatingToPosition = false;
		
        lastInteractionTime = Time.time;
    }
	
    public bool Dragging
    {
        get { return dragGesture != null; }
    }
	
    /// <summary>
    /// The movement itself is applied from FixedUpdate, not here.
    /// </summary>
    void OnDrag(DragGesture gesture)
    {
        // The fixed steps may never see the Started phase, so the drag's first ray is placed here.
        if (gesture.Phase == ContinuousGesturePhase.Started)
            lastDragHitOnScreen = gesture.StartPosition;
        // Clearing on Ended stops FixedUpdate's drag and lets the coasting start.
        if (gesture.Phase != ContinuousGesturePhase.Ended)
            dragGesture = gesture;
        else
            dragGesture = null;
    }
	
    /// <summary>
    /// The ray from the pinch centre looks for layer 10 within 4 units. With a positive Delta and
    /// Gap the camera moves toward the hit point, faster when lower: scaling is clamp(1.4 - 2y, 1,
    /// 3), so 1 at y 0.2 and 1.23 at y 0.085. Otherwise it moves toward initialPosition by -Delta
    /// times zoomSensitivity times 0.15 times y, so Delta -10 at y 1 with sensitivity 0.01 gives a
    /// factor of 0.015; Lerp clamps the factor to 0..1.
    /// </summary>
    void DoPinchGesture(PinchGesture gesture)
    {
        if (isAnimatingToPosition)
            isAnimatingToPosition = false;

        Ray ray = camera.ScreenPointToRay(new Vector3(gesture.Position.x, gesture.Position.y, 0));
        RaycastHit pinchHit;
        if (Physics.Raycast(ray, out pinchHit, 4, 1 << 10))
        {
            if (gesture.Delta > 0 && gesture.Gap > 0)
            {
                float scaling = Mathf.Clamp(1.4f - transform.position.y * 2f, 1f, 3f);

                transform.position = Vector3.Lerp(transform.position, pinchHit.point, gesture.Delta * zoomSensitivity * 4f * Time.deltaTime * scaling);
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, initialPosition, -gesture.Delta * zoomSensitivity * 0.15f * transform.position.y);
            }
        }
        // The height floor holds even when the ray missed.
        if (transform.position.y < hardMinHeight)
        {
            transform.position = new Vector3(transform.position.x, hardMinHeight, transform.position.z);
        }
        lastInteractionTime = Time.time;
    }
	
    /// <summary>
    /// Acts only in Map state with no NGUI object under the pointer. Started and Updated take the
    /// state over from None or Dragging; the end phases apply the last step and free the state only
    /// if the pinch still owns it.
    /// </summary>
    void OnPinch(PinchGesture gesture)
    {
        if (LakeManager.Instance.state == LakeManager.DisplayState.Map)
        {
            if (allowPinchingDragging())
            {
                switch (gesture.Phase)
                {
                    case ContinuousGesturePhase.Started:
                        {
                            if (interactionState == UserInteractionState.None || interactionState == UserInteractionState.Dragging)
                            {
                                interactionState = UserInteractionState.Zooming;
                                DoPinchGesture(gesture);
                            }
                        }
                        break;
                    case ContinuousGesturePhase.Updated:
                        {
                            if (interactionState == UserInteractionState.Zooming || interactionState == UserInteractionState.None || interactionState == UserInteractionState.Dragging)
                            {
                                interactionState = UserInteractionState.Zooming;
                                DoPinchGesture(gesture);
                            }
                        }
                        break;
                    default:
                        {
                            if (interactionState == UserInteractionState.Zooming)
                            {
                                DoPinchGesture(gesture);
                                interactionState = UserInteractionState.None;
                            }
                        }
                        break;
                }
            }
        }
    }

	
	/// <summary>
	/// Above height 0.5, a tap on layer 10 within 8 units starts a flight to 0.255 (3 times
	/// hardMinHeight) above the hit point, set up as in AnimateToPostion but without a callback. At
	/// 0.5 or below, any tap flies back to StartPosition with height 0, so the camera ends exactly
	/// where it began.
	/// </summary>
	private void OnTap(TapGesture gesture)
    {

        if (LakeManager.Instance.state == LakeManager.DisplayState.Map)
        {
            if (allowPinchingDragging())
            {
                Ray ray = Camera.main.ScreenPointToRay(gesture.Position);
                if (transform.position.y > 0.5f)
                {
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 8, 1 << 10))
                    {
                        isAnimatingToPosition = true;
                        startPosition = transform.position;
                        startTime = Time.time;
                        endTime = startTime + timeToComplete;
                        totalDiffTime = endTime - startTime;
                        endPosition = hit.point + Vector3.up * SlidingZoomCamera.hardMinHeight * 3f;
                    }
                }
                else
                {
                    AnimateToPostion(StartPosition, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Any object NGUI reports as hovered blocks pinches, taps and drags, so gestures on the UI do
    /// not move the map.
    /// </summary>
    bool allowPinchingDragging()
    {
        bool result = true;
        if (UICamera.hoveredObject != null)
            result = false;

        return result;
    }
	
    /// <summary>
    /// Skipped while the map toggle button is pressed. Two rays, one from the last screen point and
    /// one from that point moved by DeltaMove, hit the ground; moving the camera by first hit minus
    /// second keeps the same ground point under the finger.
    /// </summary>
    void DoDrag(DragGesture gesture)
    {
        if (toggleButton.userIsToggling == false)
        {
            if (LakeManager.Instance.state == LakeManager.DisplayState.Map)
            {
                if (isAnimatingToPosition)
                    isAnimatingToPosition = false;

                if (gesture.Phase == ContinuousGesturePhase.Started)
                {
                    lastDragHitOnScreen = dragGesture.StartPosition;
                }

                Ray ray = camera.ScreenPointToRay(new Vector3(lastDragHitOnScreen.x, lastDragHitOnScreen.y, 0));
                float diffX = lastDragHitOnScreen.x + dragGesture.DeltaMove.x;
                float diffY = lastDragHitOnScreen.y + dragGesture.DeltaMove.y;
                Ray ray2 = camera.ScreenPointToRay(new Vector3(diffX, diffY, 0));
                RaycastHit hit;
                RaycastHit hit2;
                if (Physics.Raycast(ray, out hit, 20, 1 << 10) && Physics.Raycast(ray2, out hit2, 20, 1 << 10))
                {
                    lastDistance = hit.point - hit2.point;
                    transform.position += lastDistance;
                    // Divided by the fixed step because DoDrag runs once per FixedUpdate, giving
                    // units per second for the coast.
                    currentDragSpeed = new Vector2(lastDistance.x / Time.fixedDeltaTime, lastDistance.z / Time.fixedDeltaTime);
                }
                else
                {
                    // When a ray misses the ground, screen fractions scaled by 0.133 are used
                    // instead: DeltaMove x of 100 on a 1000-wide screen moves x by -0.0133.
                    lastDistance = new Vector3(-dragGesture.DeltaMove.x / Screen.width, 0, -dragGesture.DeltaMove.y / Screen.height) * 0.133f;
                    transform.position += lastDistance;
                    currentDragSpeed = new Vector2(lastDistance.x / Time.fixedDeltaTime, lastDistance.z / Time.fixedDeltaTime);
                }
                lastDragHitOnScreen = new Vector2(diffX, diffY);
                LimitToBounds();
                lastInteractionTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Started only claims the state from None; Updated moves the camera; the end phases apply one
    /// last move and return the state to None.
    /// </summary>
    void DoCameraDrag(DragGesture gesture)
    {
        switch (gesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                {
                    if (interactionState == UserInteractionState.None)
                    {
                        interactionState = UserInteractionState.Dragging;
                    }
                }
                break;

            case ContinuousGesturePhase.Updated:
                {
                    if (interactionState == UserInteractionState.Dragging || interactionState == UserInteractionState.None)
                    {
                        interactionState = UserInteractionState.Dragging;
                        DoDrag(gesture);
                    }
                }
                break;

            default:
                {
                    if (interactionState == UserInteractionState.Dragging || interactionState == UserInteractionState.None)
                    {
                        DoDrag(gesture);
                        interactionState = UserInteractionState.None;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The allowed area grows as the camera drops. With currentHeight = hardMaxHeight - y, x stays
    /// within 0.2 + 0.57 times it and z within 0.05 + 0.87 times it; at y 0.085 that is about ±0.95
    /// and ±1.19, and at y 1.4 only ±0.2 and ±0.05. Reaching an edge zeroes the coasting speed on
    /// that axis.
    /// </summary>
    void LimitToBounds()
    {

        float currentHeight = (hardMaxHeight - transform.position.y);
        float currentMaxX = 0.2f + 0.57f * currentHeight;
        float currentMaxY = 0.05f + 0.87f * currentHeight;
        if (transform.position.x < -currentMaxX)
        {
            transform.position = new Vector3(-currentMaxX, transform.position.y, transform.position.z);
            currentDragSpeed.x = 0f;
        }
        if (transform.position.x > currentMaxX)
        {
            transform.position = new Vector3(currentMaxX, transform.position.y, transform.position.z);
            currentDragSpeed.x = 0f;
        }

        if (transform.position.z < -currentMaxY)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -currentMaxY);
            currentDragSpeed.y = 0f;
        }
        if (transform.position.z > currentMaxY)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, currentMaxY);
            currentDragSpeed.y = 0f;
        }
    }

    /// <summary>
    /// Flies from the current position to the target raised by height over timeToComplete seconds,
    /// with Update running the flight. A null callback leaves any earlier pending callback in
    /// place.
    /// </summary>
    public void AnimateToPostion(Vector3 worldLakePostion, float height = hardMinHeight, Action callbackOnDone = null)
    {
        isAnimatingToPosition = true;
        startPosition = transform.position;
        startTime = Time.time;
        endTime = startTime + timeToComplete;
        totalDiffTime = endTime - startTime;
        endPosition = worldLakePostion + Vector3.up * height;
        if (callbackOnDone != null)
        {
            animDoneCallback = callbackOnDone;
        }
    }
    Action animDoneCallback;
    void FixedUpdate()
    {
        // allowInteraction is set only after this check, so the first fixed step of the first drag
        // does not move the camera; nothing here sets it back to false, but allowUserInput set to
        // false stops drags at once.
        if (allowInteraction && allowUserInput)
        {
            if (Dragging)
            {
                if (allowPinchingDragging())
                {
                    DoCameraDrag(dragGesture);
                }
            }
        }
        if (Dragging && allowUserInput)
        {
            allowInteraction = true;
        }


        // While coasting, the speed shrinks by dragFriction on each step before it moves the
        // camera, and the bounds are applied again.
        if (Dragging == false && currentDragSpeed != Vector2.zero)
        {
            currentDragSpeed *= dragFriction;
            transform.position += new Vector3(currentDragSpeed.x * Time.fixedDeltaTime, 0f, currentDragSpeed.y * Time.fixedDeltaTime);
            LimitToBounds();
        }
    }
	
    void Update()
    {
        // Any state is released 0.3 s after the last interaction, so the other gesture can take
        // over.
        if (interactionState != UserInteractionState.None && (Time.time - lastInteractionTime) > 0.3f)
            interactionState = UserInteractionState.None;

        if (guiBoundsKey == int.MaxValue)
        {
            guiBoundsKey = 0;
        }
        // progress falls from 1 to below 0 over the flight; with timeToComplete 3.5, at 1.75 s it
        // is 0.5 and the camera is halfway. Once progress is below 0 the Lerp factor is above 1,
        // which Lerp clamps, so the last frame sits on endPosition before the callback runs once
        // and is cleared.
        if (isAnimatingToPosition)
        {
            progress = ((endTime - Time.time) / totalDiffTime);
            float moveProgress = 1f - progress;
            transform.position = Vector3.Lerp(startPosition, endPosition, moveProgress);
			
            if (progress < 0)
            {
                isAnimatingToPosition = false;

                if (animDoneCallback != null)
                {
                    animDoneCallback();
                    animDoneCallback = null;
                }
            }
        }
    }
}
