using UnityEngine;

/// <summary>
/// Shared phase of the blinking "no power" light, so every no-power icon blinks in step: the
/// canvases show transparent, energy0 or energy1 for the phases -1, 0 and 1, and the HUD shows its
/// energy icon off for 0 and on for -1 and 1.
/// </summary>
public class ObjectLightNoPowerSynchro : MonoBehaviour {

    public Sprite transparent;
    public Sprite energy0;
    public Sprite energy1;

    /// <summary>
    /// Seconds each phase lasts.
    /// </summary>
    [SerializeField] float phaseTime = 0.5f;

    [HideInInspector]
    public int powerLightAnimState = -1;

    static ObjectLightNoPowerSynchro s_Instance;

    float m_Timer;

    public static ObjectLightNoPowerSynchro Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<ObjectLightNoPowerSynchro>();
            }
            return s_Instance;
        }
    }

    void Update() {
        m_Timer += Time.deltaTime;
        if (m_Timer >= phaseTime) {
            m_Timer -= phaseTime;
            // -1 -> 0 -> 1 -> -1 ...
            powerLightAnimState = powerLightAnimState == 1 ? -1 : powerLightAnimState + 1;
        }
    }
}
