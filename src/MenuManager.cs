using UnityEngine;

/// <summary>
/// Main menu actions: continue or start a story or survival game through SaveManager and load the
/// game scene, quit. Also shows the menu view that ApplicationEvents.OnChangeView names and hides
/// the other menu views (HelpView and ExitGameView handle themselves).
/// </summary>
public class MenuManager : MonoBehaviour {

    /// <summary>
    /// A menu view: the view type it answers to and the object shown for it.
    /// </summary>
    [System.Serializable]
    public class View {
        public ViewList.ViewType type;
        public GameObject view;
    }

    const string GameSceneName = "GameScene";
    /// <summary>
    /// Survival offers no difficulty choice, so it always starts at this level.
    /// </summary>
    const Difficulty.Level SurvivalDifficulty = Difficulty.Level.Medium;

    [SerializeField] View[] views;

    static MenuManager s_Instance;

    public static MenuManager Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<MenuManager>();
            }
            return s_Instance;
        }
    }

    void Awake() {
        ApplicationEvents.OnChangeView += ChangeView;
    }

    void Start() {
        ChangeView(ViewList.ViewType.None);
    }

    void OnDestroy() {
        ApplicationEvents.OnChangeView -= ChangeView;
    }

    void ChangeView(ViewList.ViewType viewType) {
        for (int i = 0; i < views.Length; i++) {
            views[i].view.SetActive(views[i].type == viewType);
        }
    }

    public void ContinueGame() {
        SaveManager.Instance.LoadGame(false);
        SceneLoader.Instance.LoadSceneWithFader(GameSceneName);
    }

    public void ContinueSurvival() {
        SaveManager.Instance.LoadGame(true);
        SceneLoader.Instance.LoadSceneWithFader(GameSceneName);
    }

    public void PlaySurvival() {
        SaveManager.Instance.CreateNewGame(true, SurvivalDifficulty);
        SceneLoader.Instance.LoadSceneWithFader(GameSceneName);
    }

    public void StartNewGame(Difficulty.Level difficulty) {
        SaveManager.Instance.CreateNewGame(false, difficulty);
        SceneLoader.Instance.LoadSceneWithFader(GameSceneName);
    }

    public void ExitGame() {
        Debug.Log("Exit game");
        Application.Quit();
    }
}
