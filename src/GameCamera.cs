using System.Collections;
using UnityEngine;

/// <summary>
/// Zoom, quake and gamepad movement of the camera rig. Sits on the rig next to MoveCamera: rb is
/// the rig's Rigidbody2D that MoveCamera also drives, and the Camera is a child of the rig, so a
/// quake can shake the camera without moving the body.
/// </summary>
public class GameCamera : MonoBehaviour {

    [SerializeField] float zoomInSize = 3.5f;
    [SerializeField] float zoomOutSize = 7f;
    /// <summary>
    /// Orthographic size units per second while the zoom changes.
    /// </summary>
    [SerializeField] float zoomSpeed = 12f;
    /// <summary>
    /// World units per second of a gamepad snap to an entity.
    /// </summary>
    [SerializeField] float focusSpeed = 20f;
    [SerializeField] float quakeStrength = 0.08f;

    static GameCamera s_Instance;

    [HideInInspector]
    public Rigidbody2D rb;

    Camera m_Camera;
    Vector3 m_CameraLocalPosition;
    bool m_IsQuake;
    Coroutine m_FocusRoutine;

    public static GameCamera Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<GameCamera>();
            }
            return s_Instance;
        }
    }

    public bool IsZoomIn { get; private set; }

    public bool IsMovingToFocus { get; private set; }

    /// <summary>
    /// While true the camera shakes around its resting place; setting it false puts it back.
    /// </summary>
    public bool IsQuake {
        get { return m_IsQuake; }
        set {
            m_IsQuake = value;
            if (!m_IsQuake) {
                m_Camera.transform.localPosition = m_CameraLocalPosition;
            }
        }
    }

    void Awake() {
        rb = GetComponentInParent<Rigidbody2D>();
        m_Camera = GetComponentInChildren<Camera>();
        m_CameraLocalPosition = m_Camera.transform.localPosition;
        m_Camera.orthographicSize = zoomOutSize;
    }

    void LateUpdate() {
        float targetSize = IsZoomIn ? zoomInSize : zoomOutSize;
        m_Camera.orthographicSize = Mathf.MoveTowards(m_Camera.orthographicSize, targetSize, zoomSpeed * Time.deltaTime);

        if (IsQuake) {
            Vector3 shake = new Vector3(Random.Range(-quakeStrength, quakeStrength), Random.Range(-quakeStrength, quakeStrength), 0f);
            m_Camera.transform.localPosition = m_CameraLocalPosition + shake;
        }
    }

    /// <summary>
    /// The flag changes before the event, so handlers (MoveCamera's bounds) read the new state.
    /// Zooming in while already zoomed in does nothing.
    /// </summary>
    public void ZoomIn() {
        if (IsZoomIn) return;
        IsZoomIn = true;
        ApplicationEvents.OnZoomIn();
    }

    public void ZoomOut() {
        if (!IsZoomIn) return;
        IsZoomIn = false;
        ApplicationEvents.OnZoomOut();
    }

    /// <summary>
    /// Glides the rig to the given x (gamepad snap to an entity); a new call replaces a running one.
    /// </summary>
    public void MoveToFocus(float xPosition) {
        if (m_FocusRoutine != null) {
            StopCoroutine(m_FocusRoutine);
        }
        m_FocusRoutine = StartCoroutine(MoveToFocusRoutine(xPosition));
    }

    /// <summary>
    /// Sets the rig's horizontal speed (gamepad stick); ignored while a snap is under way.
    /// </summary>
    public void MoveWithSpeed(float xSpeed) {
        if (IsMovingToFocus) return;
        rb.velocity = new Vector2(xSpeed, rb.velocity.y);
    }

    IEnumerator MoveToFocusRoutine(float xPosition) {
        IsMovingToFocus = true;
        rb.velocity = Vector2.zero;

        while (rb.position.x != xPosition) {
            rb.position = new Vector2(Mathf.MoveTowards(rb.position.x, xPosition, focusSpeed * Time.deltaTime), rb.position.y);
            yield return null;
        }

        IsMovingToFocus = false;
        m_FocusRoutine = null;
    }
}
