using UnityEngine;

/// <summary>
/// Fog layers (the sprite renderers of this object and its children): faded in for foggy weather,
/// thicker in a storm, faded out otherwise. The weather station starts and stops it.
/// </summary>
public class Fog : MonoBehaviour {

    [SerializeField, Range(0f, 1f)] float fogAlpha = 0.5f;
    [SerializeField, Range(0f, 1f)] float stormAlpha = 0.9f;
    /// <summary>
    /// Alpha per second while the fog changes.
    /// </summary>
    [SerializeField] float fadeSpeed = 0.2f;

    static Fog s_Instance;

    SpriteRenderer[] m_Layers;
    float m_Alpha;
    float m_TargetAlpha;

    public static Fog Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<Fog>();
            }
            return s_Instance;
        }
    }

    void Awake() {
        m_Layers = GetComponentsInChildren<SpriteRenderer>();
        SetAlpha(0f);
    }

    void Update() {
        SetAlpha(Mathf.MoveTowards(m_Alpha, m_TargetAlpha, fadeSpeed * Time.deltaTime));
    }

    /// <summary>
    /// Shows at once the fog of the weather the station starts with.
    /// </summary>
    public void SetFogOnStart() {
        switch (GameManager.WeatherStation.CurrentWeatherState) {
            case Weather.WeatherState.SnowyFog:
                StartFog(false);
                break;
            case Weather.WeatherState.Storm:
                StartFog(true);
                break;
            default:
                StopFog();
                break;
        }
        SetAlpha(m_TargetAlpha);
    }

    public void StartFog(bool storm) {
        m_TargetAlpha = storm ? stormAlpha : fogAlpha;
    }

    public void StopFog() {
        m_TargetAlpha = 0f;
    }

    void SetAlpha(float alpha) {
        m_Alpha = alpha;
        for (int i = 0; i < m_Layers.Length; i++) {
            Color color = m_Layers[i].color;
            color.a = alpha;
            m_Layers[i].color = color;
        }
    }
}
