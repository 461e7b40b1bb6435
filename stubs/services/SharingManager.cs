// Stand-in for the game's screenshot sharing manager (no renderer or share sheet here): a capture is a blank placeholder image.
using UnityEngine;

/// <summary>
/// Screenshots for the game-over screen. With no renderer a capture gives a blank placeholder
/// sprite; the last capture is kept for GetScreenSprite (null before any). Made on first use and
/// kept across scenes, so a capture made in the game scene is shown by the game-over scene.
/// </summary>
public class SharingManager : MonoBehaviour {

    /// <summary>
    /// Name of the colonist who died last (for the share text).
    /// </summary>
    public static string lastCharacterName;

    static SharingManager s_Instance;

    Sprite m_ScreenSprite;

    public static SharingManager Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<SharingManager>();
            }
            if (s_Instance == null) {
                s_Instance = new GameObject("SharingManager").AddComponent<SharingManager>();
                DontDestroyOnLoad(s_Instance.gameObject);
            }
            return s_Instance;
        }
    }

    public void CaptureScreen() {
        m_ScreenSprite = new Sprite();
        Debug.Log("Screen captured");
    }

    public void CaptureScreenByReadPixels() {
        m_ScreenSprite = new Sprite();
        Debug.Log("Screen captured by read pixels");
    }

    public Sprite GetScreenSprite() {
        return m_ScreenSprite;
    }
}
