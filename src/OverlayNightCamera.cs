using UnityEngine;

/// <summary>
/// Dark overlay in front of the game view: faded in at night and out by day, at the pace of the
/// weather station's light (TimeSettings.LerpDuration scaled by ChangeDayNightSpeed and the game
/// speed). It switches that light (WeatherStationLight) with it.
/// </summary>
public class OverlayNightCamera : MonoBehaviour {

    [SerializeField, Range(0f, 1f)] float nightAlpha = 0.6f;

    static OverlayNightCamera s_Instance;

    SpriteRenderer m_Overlay;
    float m_TargetAlpha;

    public static OverlayNightCamera Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<OverlayNightCamera>();
            }
            return s_Instance;
        }
    }

    void Awake() {
        m_Overlay = GetComponent<SpriteRenderer>();
    }

    void Update() {
        float step = nightAlpha * TimeSettings.ChangeDayNightSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed / TimeSettings.LerpDuration;
        SetAlpha(Mathf.MoveTowards(m_Overlay.color.a, m_TargetAlpha, step));
    }

    public void SetDayNight(bool isNight, bool instantChange) {
        m_TargetAlpha = isNight ? nightAlpha : 0f;
        if (instantChange) {
            SetAlpha(m_TargetAlpha);
        }
        // The weather station's night glow follows the same switch.
        WeatherStationLight.Instance.SetSpriteVisibility(isNight, instantChange);
    }

    void SetAlpha(float alpha) {
        Color color = m_Overlay.color;
        color.a = alpha;
        m_Overlay.color = color;
    }
}
