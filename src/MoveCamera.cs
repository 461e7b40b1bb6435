/*
 * Pans a camera rig sideways through its Rigidbody2D with mouse or single-touch drags, clamped
 * between left and right borders that depend on the zoom state and the screen aspect. While the
 * pointer is held, each frame moves the body by the pointer delta. On release, the measured drag
 * speed can start a curve-driven glide coroutine that turns physics simulation off until the glide
 * ends or a new press stops it. Double taps, vertical swipes and two-finger pinches ask GameCamera
 * to zoom, and zoom events recompute the borders. Mouse-input events enable the component and
 * gamepad-input events disable it.
 */
using Lean.Touch;
using System.Collections;
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    /// <summary>
    /// Border limits for each zoom state: the Min values apply at aspect 2.5 and the Max values at
    /// aspect 1, blended in Start.
    /// </summary>
    public float leftZoomOutMin;
    public float rightZoomOutMin;
    public float leftZoomInMin;
    public float rightZoomInMin;

    public float leftZoomOutMax;
    public float rightZoomOutMax;
    public float leftZoomInMax;
    public float rightZoomInMax;

    /// <summary>
    /// 0 at aspect 2.5 or wider, 1 at aspect 1 or narrower, because InverseLerp clamps.
    /// </summary>
    private float currentAspectFactor;

    private float leftZoomOut;
    private float rightZoomOut;
    private float leftZoomIn;
    private float rightZoomIn;

    /// <summary>
    /// Active borders, copied from the zoom-in or zoom-out pair by CalculeteBorders.
    /// </summary>
    private float left;
    private float right;

    private float minAspectRatio = 1f;
    private float maxAspectRatio = 2.5f;

    public float doubleTapInterval = 0.3f;
    public float pinchInterval = 0.5f;
    /// <summary>
    /// Real-time stamps, unaffected by the time scale, used for the double-tap and pinch windows.
    /// </summary>
    private float lastMouseDownTime;
    private float lastPinchTime;

    /// <summary>
    /// A drag of 0 while the pointer holds the camera, and 2 after release so leftover velocity
    /// fades.
    /// </summary>
    private const float MouseHoldDrag = 0f;
    private const float MouseReleaseDrag = 2f;

    public Vector3 lastPosition;

    private Coroutine freeMoveRoutine;
    [SerializeField]
    private AnimationCurve freeMoveCurve;

    public bool freeMoveRoutineRunning = false;

    #region Drag Movement

    /// <summary>
    /// Scaled by orthographicSize, so a pointer delta measured in screen widths moves the same
    /// share of the view at any zoom. Example: size 5 gives 21.125 world units for a full screen
    /// width.
    /// </summary>
    public float CameraSpeedMultiplier
    {
        get
        {
            if (Camera == null)
            {
                Camera = GetComponentInChildren<Camera>();
            }
            return m_CameraSpeedMultiplier * Camera.orthographicSize;
        }
    }

    [Tooltip("To jest brzydki hack, ale nie wiem czemu ruch kursora nie przekłada się na poprawne RB.velocity.")]
    private const float m_CameraSpeedMultiplier = 4.225f;

    /// <summary>
    /// Example: size 5 gives 2 × 5 + 10 = 20.
    /// </summary>
    private float DragInertiaMultiplier
    {
        get
        {
            if (Camera == null)
            {
                Camera = GetComponentInChildren<Camera>();
            }
            return m_DragInertiaMultiplier * Camera.orthographicSize + m_DragInertiaMultiplierBase;
        }
    }

    private float m_DragInertiaMultiplier = 2f;

    private float m_DragInertiaMultiplierBase = 10f;

    /// <summary>
    /// Horizontal pointer speed in screen widths per second, from the last held frame; read on
    /// release.
    /// </summary>
    private Vector2 DragSpeed = Vector2.zero;

    public bool mouseDown = false;
    #endregion

    public Camera Camera;

    #region static
    private static MoveCamera s_Instance;

    /// <summary>
    /// Searches the scene when nothing is cached. A destroyed instance compares equal to null,
    /// which also triggers a new search.
    /// </summary>
    public static MoveCamera Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<MoveCamera>();
            }
            return s_Instance;
        }
    }

    #endregion


    #region //swipes

    /// <summary>
    /// A swipe must be faster than 1000 pixels per second, longer than 50 pixels, and within 30
    /// degrees of an axis.
    /// </summary>
    private const float mAngleRange = 30f;
    private const float mMinSwipeDist = 50f;
    private const float mMinVelocity = 1000f;
    private Vector2 mStartPosition;
    private float mSwipeStartTime;

    private readonly Vector2 mXAxis = new Vector2(1f, 0);
    private readonly Vector2 mYAxis = new Vector2(0f, 1f);
    #endregion

    private Rigidbody2D m_Rb2D;

    private Rigidbody2D Rb2D
    {
        get
        {
            if (m_Rb2D == null)
            {
                m_Rb2D = GetComponent<Rigidbody2D>();
            }
            return m_Rb2D;
        }
    }


    private void Start()
    {
        ApplicationEvents.OnMouseInputActivated += TurnOn;
        ApplicationEvents.OnGamepadInputActivated += TurnOff;

        ApplicationEvents.OnZoomIn += CalculeteBorders;
        ApplicationEvents.OnZoomOut += CalculeteBorders;

        LeanTouch.OnGesture += OnPinch;

        // Example: aspect 1.75 gives a factor of 0.5, so each border lies halfway between its Min
        // and Max.
        currentAspectFactor = Mathf.InverseLerp(maxAspectRatio, minAspectRatio, Camera.aspect);

        leftZoomIn = Mathf.Lerp(leftZoomInMin, leftZoomInMax, currentAspectFactor);
        rightZoomIn = Mathf.Lerp(rightZoomInMin, rightZoomInMax, currentAspectFactor);

        leftZoomOut = Mathf.Lerp(leftZoomOutMin, leftZoomOutMax, currentAspectFactor);
        rightZoomOut = Mathf.Lerp(rightZoomOutMin, rightZoomOutMax, currentAspectFactor);

        // The borders must be set before LateUpdate first clamps; until then left and right are
        // both 0.
        CalculeteBorders();
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnMouseInputActivated -= TurnOn;
        ApplicationEvents.OnGamepadInputActivated -= TurnOff;
        ApplicationEvents.OnZoomIn -= CalculeteBorders;
        ApplicationEvents.OnZoomOut -= CalculeteBorders;

        LeanTouch.OnGesture -= OnPinch;
    }

    public void MoveToPosition(float xPos)
    {
        Debug.Log("move camera from " + Rb2D.position.x + " to " + xPos);
        StopFreeMoveRoutine();
        Rb2D.velocity = Vector2.zero;
        Rb2D.drag = MouseHoldDrag;

        // Stops a release glide and zeroes velocity and drag first so leftover inertia doesn't
        // carry the camera past the target; the 1.5 offset is added before clamping.
        Rb2D.position = new Vector2(ClampCameraX(xPos + 1.5f), Rb2D.position.y);
    }

    private void LateUpdate()
    {
        // Frames with more than one touch are left to OnPinch.
        if (Input.touchCount > 1)
        {
            return;
        }

        if (GameManager.IsPauseMenuActive)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            mouseDown = true;
            StopFreeMoveRoutine();
            Rb2D.velocity = Vector2.zero;
            lastPosition = MousePos();
            Rb2D.drag = MouseHoldDrag;
            DragSpeed = Vector2.zero;

            // A second press within doubleTapInterval toggles the zoom. The stamp is updated on
            // every press, so a triple tap toggles twice.
            if (Time.realtimeSinceStartup < lastMouseDownTime + doubleTapInterval)
            {
                Debug.Log("clik time " + (Time.realtimeSinceStartup - lastMouseDownTime));

                if (GameCamera.Instance.IsZoomIn)
                {
                    GameCamera.Instance.ZoomOut();
                }
                else
                {
                    GameCamera.Instance.ZoomIn();
                }
            }

            lastMouseDownTime = Time.realtimeSinceStartup;

            mStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            mSwipeStartTime = Time.time;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            mouseDown = false;

            // A release within pinchInterval of the last pinch zoom returns before the glide and
            // swipe checks.
            if (Time.realtimeSinceStartup < (pinchInterval + lastPinchTime))
            {
                return;
            }

            // A glide starts only when the camera is more than 2 units inside both borders.
            if (Rb2D.position.x > left + 2f && Rb2D.position.x < right - 2f)
            {
                Rb2D.drag = MouseReleaseDrag;

                if (float.IsNaN(DragSpeed.x) || float.IsNaN(DragSpeed.y))
                {
                    Debug.LogWarning("HACK FIX for DragSpeed Not A Nomber is called!");
                    Rb2D.velocity = Vector2.zero;
                }
                else
                {

                    // Maps |DragSpeed.x| from 0..6 onto 0..1, clamped; speeds below 0.06 give ss <
                    // 0.01 and no glide. The sign of the drag is put back below.
                    float ss = Mathf.InverseLerp(0f, 6f, Mathf.Abs(DragSpeed.x));//6 - ale warto wystaw wyzej

                    if (ss < 0.01f)
                    {
                        return;
                    }
                    else
                    {
                        StopFreeMoveRoutine();

                        if (DragSpeed.x < 0f)
                        {
                            ss = ss * -1;
                        }

                        float gap = right - left;

                        float newPoint = 0f;

                        // Slow flicks (|ss| < 0.1) travel 5% of the border range when zoomed in
                        // and 30% when zoomed out; faster ones travel 10% or 55%. Example: zoomed
                        // out, gap 40, ss 0.5 gives a target 0.55 × 40 × 0.5 = 11 units away,
                        // reached over 0.5 × 2.1 = 1.05 seconds.
                        if (Mathf.Abs(ss) < 0.1f)
                        {
                            if (GameCamera.Instance.IsZoomIn)
                            {
                                newPoint = transform.position.x + (gap * ss * 0.05f); // move 5% of needed range   

                                var target = new Vector3(newPoint, transform.position.y, -10f);
                                freeMoveRoutine = StartCoroutine(LerpFromTo(transform.position, target, Mathf.Abs(ss * 2f)));
                            }
                            else
                            {
                                newPoint = transform.position.x + (gap * ss * 0.3f);

                                var target = new Vector3(newPoint, transform.position.y, -10f);
                                freeMoveRoutine = StartCoroutine(LerpFromTo(transform.position, target, Mathf.Abs(ss * 3f)));
                            }
                        }
                        else
                        {
                            if (GameCamera.Instance.IsZoomIn)
                            {
                                newPoint = transform.position.x + (gap * ss * 0.1f);

                                var target = new Vector3(newPoint, transform.position.y, -10f);
                                freeMoveRoutine = StartCoroutine(LerpFromTo(transform.position, target, Mathf.Abs(ss * 1.1f)));
                            }
                            else
                            {
                                newPoint = transform.position.x + (gap * ss * 0.55f);

                                var target = new Vector3(newPoint, transform.position.y, -10f);
                                freeMoveRoutine = StartCoroutine(LerpFromTo(transform.position, target, Mathf.Abs(ss * 2.1f)));
                            }
                        }
                    }
                }
            }

            // Swipe detection runs on every release that gets past the pinch check, whether or not
            // a glide started.
            float swipeIntervalTime = Time.time - mSwipeStartTime;
            Vector2 endPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            Vector2 swipe = endPos - mStartPosition;
            float swipeVelocity = swipe.magnitude / swipeIntervalTime;

            if (swipeVelocity > mMinVelocity && swipe.magnitude > mMinSwipeDist)
            {
                swipe.Normalize();
                // The dot product with a unit axis is the cosine of the angle, and Acos turns it
                // into 0 to 180 degrees.
                float angleOfSwipe = Vector2.Dot(swipe, mXAxis);
                angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;
                if (angleOfSwipe < mAngleRange)
                {
                    // horizontal swipe: no action
                }
                else if ((180.0f - angleOfSwipe) < mAngleRange)
                {
                    // horizontal swipe: no action
                }
                else
                {
                    angleOfSwipe = Vector2.Dot(swipe, mYAxis);
                    angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;
                    // An upward swipe zooms in and a downward one zooms out; directions between 30
                    // and 60 degrees off the axes do nothing.
                    if (angleOfSwipe < mAngleRange)
                    {
                        GameCamera.Instance.ZoomIn();
                    }
                    else if ((180.0f - angleOfSwipe) < mAngleRange)
                    {
                        GameCamera.Instance.ZoomOut();
                    }
                }
            }
        }

        else if (Input.GetMouseButton(0))
        {
            Vector3 currentPos = MousePos();
            // Positions are in screen widths. Dragging right gives a negative delta, so the camera
            // moves against the pointer and the scene follows the finger.
            Vector2 moveDelta = new Vector2(lastPosition.x - currentPos.x, 0f);
            DragSpeed.x = (moveDelta.x) / Time.deltaTime;

            // x is clamped before MovePosition, which moves the body on the next physics step.
            Vector2 wantedPos = Rb2D.position + moveDelta * CameraSpeedMultiplier;
            wantedPos.x = ClampCameraX(wantedPos.x);

            Rb2D.MovePosition(wantedPos);
            lastPosition = currentPos;
        }

        // Hard stop at the borders, for example after a zoom change narrows them.
        if (Rb2D.position.x < left || Rb2D.position.x > right)
        {
            Rb2D.velocity = Vector2.zero;
            Vector2 c = Rb2D.position;
            c.x = ClampCameraX(c.x);
            Rb2D.position = c;
        }

        // When the pointer isn't held, the position is clamped every frame, which also covers
        // motion from leftover physics velocity.
        if (!mouseDown)
        {
            Vector2 pos = Rb2D.position;
            pos.x = ClampCameraX(pos.x);
            Rb2D.position = pos;
        }
    }

    private void StopFreeMoveRoutine()
    {
        // Turns simulation back on after LerpFromTo turned it off, so the body doesn't stay inert.
        if(freeMoveRoutine != null && freeMoveRoutineRunning)
        {
            StopCoroutine(freeMoveRoutine);
            Rb2D.simulated = true;
            freeMoveRoutineRunning = false;
        }
    }

    private IEnumerator LerpFromTo(Vector3 pos1, Vector3 pos2, float duration)
    {
        freeMoveRoutineRunning = true;
        // With simulation off, the transform is written directly each frame without physics moving
        // it.
        Rb2D.simulated = false;

        // Steps once per frame, eased through freeMoveCurve. If duration is 0 or less the loop is
        // skipped and the body goes straight to the clamped target.
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            Vector3 lerpPos = Vector3.Lerp(pos1, pos2, freeMoveCurve.Evaluate(t / duration));

            lerpPos.x = ClampCameraX(lerpPos.x);

            transform.position = lerpPos;
            yield return 0;
        }
        // The final position is clamped as well.
        pos2.x = ClampCameraX(pos2.x);
        Rb2D.MovePosition(pos2);
        Rb2D.simulated = true;
        freeMoveRoutineRunning = false;
    }

    private IEnumerator MoveCameraRoutine(float time, float end)
    {
        float timer = 0f;
        float start = Rb2D.position.x;
        // timer advances 100 times faster than elapsed seconds, so the move takes about time/100
        // seconds; for example, time 50 gives about 0.5 seconds.
        float freeMoveSpeed = 100f;

        while (timer <= time)
        {
            Vector2 pos = Rb2D.position;
            pos.x = Mathf.Lerp(start, end, timer / time);
            timer += freeMoveSpeed * Time.deltaTime;
            Rb2D.MovePosition(pos);
            yield return new WaitForEndOfFrame();
        }

        yield break;
    }

    private void OnPinch(System.Collections.Generic.List<LeanFinger> fingers)
    {
        // A scale below 1 means the fingers moved together, and above 1 that they moved apart.
        var v = LeanGesture.GetPinchScale(fingers);

        // At most one zoom step per pinchInterval; each step stamps lastPinchTime so a continuing
        // pinch doesn't zoom on every frame.
        if (Time.realtimeSinceStartup > lastPinchTime + pinchInterval && fingers.Count == 2)
        {
            if (v < 0.99f)
            {
                GameCamera.Instance.ZoomOut();
                lastPinchTime = Time.realtimeSinceStartup;
                Debug.Log("    pinch scale: " + v);
            }

            if (v > 1.01 && fingers.Count == 2)
            {
                GameCamera.Instance.ZoomIn();
                lastPinchTime = Time.realtimeSinceStartup;
                Debug.Log("    pinch scale: " + v);
            }
        }
    }

    private void CalculeteBorders()
    {
        if (GameCamera.Instance.IsZoomIn)
        {
            left = leftZoomIn;
            right = rightZoomIn;
        }
        else
        {
            left = leftZoomOut;
            right = rightZoomOut;
        }
    }

    private float ClampCameraX(float newX)
    {
        return Mathf.Clamp(newX, left, right);
    }

    private void Reset()
    {
        Camera = GetComponentInChildren<Camera>();
    }

    private Vector3 MousePos()
    {
        // Dividing by Screen.width gives both axes in screen widths, independent of resolution.
        return Input.mousePosition / Screen.width;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(lastPosition + Vector3.forward * 10f, 0.5f);
    }

    /// <summary>
    /// Enabling the component resumes LateUpdate. The event subscriptions stay active while it is
    /// disabled, so pinches still zoom.
    /// </summary>
    private void TurnOn()
    {
        enabled = true;
    }

    private void TurnOff()
    {
        enabled = false;
    }
}
