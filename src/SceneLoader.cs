using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes by name ("MainMenu", "GameScene", "GameOver", "GameOverSurvival",
/// "Outro"). Kept across scenes; a copy in a later scene removes itself.
/// </summary>
public class SceneLoader : MonoBehaviour {

    static SceneLoader s_Instance;

    public static SceneLoader Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<SceneLoader>();
            }
            return s_Instance;
        }
    }

    void Awake() {
        if (Instance != this) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// There is no fade screen here: the scene is loaded straight away (at the end of the
    /// current frame when called during one).
    /// </summary>
    public void LoadSceneWithFader(string sceneName) {
        Debug.Log("Load scene " + sceneName);
        SceneManager.LoadScene(sceneName);
    }
}
