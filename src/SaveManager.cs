using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps the current game's save data across scenes and reads and writes it as JSON in
/// Application.persistentDataPath: one file for the story and one for survival. The last and best
/// survival runs (in days) are kept in PlayerPrefs. Saving first raises ApplicationEvents.OnSave so
/// that every component copies its state into SaveData.
/// </summary>
public class SaveManager : MonoBehaviour {

    const string STORY_FILE = "story.json";
    const string SURVIVAL_FILE = "survival.json";
    const string LAST_SURVIVAL_KEY = "lastSurvival";
    const string BEST_SURVIVAL_KEY = "bestSurvival";

    /// <summary>The crew of a new game: the colonists whose enter event is not on the story timeline.</summary>
    static readonly PlayerData.CharacterTypes[] s_StartingCrew = {
        PlayerData.CharacterTypes.Jacob,
        PlayerData.CharacterTypes.John,
        PlayerData.CharacterTypes.Juliett,
        PlayerData.CharacterTypes.Kate
    };
    /// <summary>Where the starting crew stands in the shelter (x); every other one faces left.</summary>
    static readonly float[] s_StartingPosX = { -6f, -2f, 2f, 6f };
    static readonly Player.Action[] s_StartingActions = {
        Player.Action.WorkWood, Player.Action.WorkFood, Player.Action.WorkElectro, Player.Action.WorkWood
    };

    // Public fields like the engine's serializer; enums are written as numbers.
    static readonly JsonSerializerOptions s_JsonOptions = new JsonSerializerOptions { IncludeFields = true };

    static SaveManager s_Instance;

    SaveData m_saveData;

    public static SaveManager Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<SaveManager>();
            }

            return s_Instance;
        }
    }

    /// <summary>The game being played.</summary>
    public SaveData SaveData {
        get { return m_saveData; }
    }

    void Awake() {
        // One instance lives across scenes; the copy placed in a later scene removes itself.
        if (s_Instance != null && s_Instance != this) {
            Destroy(gameObject);
            return;
        }

        s_Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Makes a new game in memory (written at the first save): the clock at the start hour of day
    /// 0, everything whole, and the starting crew. The story's other colonists join through their
    /// story events.
    /// </summary>
    public void CreateNewGame(bool survivalMode, Difficulty.Level difficulty) {
        m_saveData = new SaveData();
        m_saveData.gameData.survivalMode = survivalMode;
        m_saveData.gameData.difficulty = difficulty;
        m_saveData.gameData.gameTime = TimeSettings.GameStartHour * 60f;

        for (int i = 0; i < s_StartingCrew.Length; i++) {
            m_saveData.players.Add(s_StartingCrew[i].ToString(), new PlayerData(s_StartingCrew[i], s_StartingPosX[i], GamePlayerSettings.BasePlayerPosY, i % 2 == 1, s_StartingActions[i]));
        }
    }

    /// <summary>Loads the saved game of that mode.</summary>
    public void LoadGame(bool survivalMode) {
        string path = GetSavePath(survivalMode);
        m_saveData = JsonSerializer.Deserialize<SaveData>(File.ReadAllText(path), s_JsonOptions);
        Debug.Log("game loaded from " + path);
    }

    public void SaveGame() {
        ApplicationEvents.OnSave();

        string path = GetSavePath(SaveData.gameData.survivalMode);
        File.WriteAllText(path, JsonSerializer.Serialize(SaveData, s_JsonOptions));
        Debug.Log("game saved to " + path);
    }

    public void SaveAndMenu() {
        SaveGame();
        SceneLoader.Instance.LoadSceneWithFader("MainMenu");
    }

    /// <summary>Removes the saved game of that mode, so the menu starts a new one.</summary>
    public void DeleteGame(bool survivalMode) {
        File.Delete(GetSavePath(survivalMode));
    }

    public bool IsStoryGameSaved() {
        return File.Exists(GetSavePath(false));
    }

    public bool IsSurvivalGameSaved() {
        return File.Exists(GetSavePath(true));
    }

    /// <summary>Records a survival run of that many days as the last one, and as the best if it beats it.</summary>
    public void SaveSurvival(int day) {
        PlayerPrefs.SetInt(LAST_SURVIVAL_KEY, day);
        if (day > LoadBestSurvival()) {
            PlayerPrefs.SetInt(BEST_SURVIVAL_KEY, day);
        }
        PlayerPrefs.Save();
    }

    public int LoadLastSurvival() {
        return PlayerPrefs.GetInt(LAST_SURVIVAL_KEY, 0);
    }

    public int LoadBestSurvival() {
        return PlayerPrefs.GetInt(BEST_SURVIVAL_KEY, 0);
    }

    string GetSavePath(bool survivalMode) {
        return Path.Combine(Application.persistentDataPath, survivalMode ? SURVIVAL_FILE : STORY_FILE);
    }
}
