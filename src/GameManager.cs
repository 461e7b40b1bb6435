/*
 * Acts as the scene-wide hub that advances the in-game clock, exposes lazily found scene objects
 * and resources, and decides when a run ends. Every static accessor goes through Instance, which
 * finds the single GameManager in the scene, and most scene lookups cache their first
 * FindObjectOfType result in an instance field. Update advances GameTime each frame, and the
 * GameTime setter plays story dialog on certain hour changes. A coroutine saves once per new day,
 * and OnSave copies the clock into save data. CheckGameOver and CheckFlyAway start coroutines that
 * poll the players and load the ending scenes.
 */
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class GameManager : MonoBehaviour {

    bool m_shipReady;
    float m_gameSpeed = 1;
    float m_fastForwardSpeed = 1;
    /// <summary>
    /// Cached Rewired player, filled by the Input getter on first use.
    /// </summary>
    static Rewired.Player m_Input;

    public static bool IsPauseMenuActive { get; set; }

    /// <summary>
    /// Game clock in minutes (60 per hour, 1440 per day); zero is treated as not yet loaded from
    /// the save.
    /// </summary>
    public float m_gameTime;

    WeatherStation m_weatherStation;
    Powerplant m_powerplant;
    LabTerminal m_labTreminal;
    WoodResourcesContainer m_woodContainer;
    FoodResourcesContainer m_foodContainer;
    ElectroResourcesContainer m_electroContainer;
    BatteryResourcesContainer m_batteryContainer;
    Module[] m_module;
    Grave[] m_graves;
    Heater[] m_heater;
    Tree[] m_trees;
    Wastes[] m_wastes;
    Capsule[] m_capsules;
    Dictionary<string, Player> m_GamePlayerObjects;

    static GameManager s_Instance;

    /// <summary>
    /// Always player 0; the gamepad queries in GamepadSupport and GamepadCursorController all go
    /// through this property.
    /// </summary>
    public static Rewired.Player Input {
        get {
            if (m_Input == null) {
                m_Input = ReInput.players.GetPlayer(0);
            }

            return m_Input;
        }
    }

    public static bool ShipReady {
        get {
            // The saved value is the flag; the setter writes it there too.
            Instance.m_shipReady = SaveManager.Instance.SaveData.gameData.shipReady;
            return Instance.m_shipReady;
        }
        set {
            Instance.m_shipReady = value;
            SaveManager.Instance.SaveData.gameData.shipReady = value;
        }
    }

    /// <summary>
    /// Both speeds multiply the clock rate in Update; storing a value has no other side effect.
    /// </summary>
    public static float GameSpeed {
        get { return Instance.m_gameSpeed; }
        set {
            Instance.m_gameSpeed = value;

        }
    }
    /// <summary>
    /// Also divides the wait in CheckSaveTime, so a faster clock is checked for day changes more
    /// often.
    /// </summary>
    public static float FastForwardSpeed {
        get { return Instance.m_fastForwardSpeed; }
        set {
            Instance.m_fastForwardSpeed = value;

        }
    }

    public static float GameTime {
        get {
            // A stored zero counts as unloaded, so the getter re-reads the saved time until the
            // clock moves past zero.
            if (Instance.m_gameTime == 0) {
                Instance.m_gameTime = SaveManager.Instance.SaveData.gameData.gameTime;
            }
            return Instance.m_gameTime;
        }
        set {
            // HourOfDay reads this getter, so sampling it before and after the write detects an
            // hour boundary being crossed. Example: 479.9 is hour 7; adding 0.2 gives 480.1, hour
            // 8, which plays the next story dialog outside survival mode.
            int lastHour = HourOfDay;

            Instance.m_gameTime = value;

            int currentHour = HourOfDay;

            if (lastHour != currentHour) {
                // Only arrivals at hour 8 or hour 20 play dialog; a single step large enough to
                // jump past one of these hours plays nothing.
                if (currentHour == 8 || currentHour == 20) {
                    if (!SaveManager.Instance.SaveData.gameData.survivalMode) {
                        DialogManager.Instance.PlayNextStoryDialog();
                    }
                }
            }
        }
    }

    public static int HourOfDay {
        get {
            // Example: GameTime 1530 gives 1530 / 60 = 25.5, truncated to 25, and 25 % 24 is hour
            // 1.
            return (int)(GameTime / 60) % 24;
        }
    }

    public static int Day {
        get {
            // Whole days elapsed, counting from 0; 1530 minutes is day 1.
            return (int)(GameTime / 1440);
        }
    }

    public static WeatherStation WeatherStation {
        get {
            // A destroyed cached component compares equal to null under Unity's overload, so a
            // fresh lookup runs; the other single-object accessors below follow the same pattern.
            if (Instance.m_weatherStation == null) {
                Instance.m_weatherStation = FindObjectOfType<WeatherStation>();
            }
            return Instance.m_weatherStation;
        }
    }

    public static Powerplant Powerplant {
        get {
            if (Instance.m_powerplant == null) {
                Instance.m_powerplant = FindObjectOfType<Powerplant>();
            }
            return Instance.m_powerplant;
        }
    }

    public static LabTerminal LabTerminal {
        get {
            if (Instance.m_labTreminal == null) {
                Instance.m_labTreminal = FindObjectOfType<LabTerminal>();
            }
            return Instance.m_labTreminal;
        }
    }

    public static WoodResourcesContainer WoodContainer {
        get {
            if (Instance.m_woodContainer == null) {
                Instance.m_woodContainer = FindObjectOfType<WoodResourcesContainer>();
            }

            return Instance.m_woodContainer;
        }
    }

    public static FoodResourcesContainer FoodContainer {
        get {
            if (Instance.m_foodContainer == null) {
                Instance.m_foodContainer = FindObjectOfType<FoodResourcesContainer>();
            }

            return Instance.m_foodContainer;
        }
    }
    public static ElectroResourcesContainer ElectroContainer {
        get {
            if (Instance.m_electroContainer == null) {
                Instance.m_electroContainer = FindObjectOfType<ElectroResourcesContainer>();
            }

            return Instance.m_electroContainer;
        }
    }

    public static BatteryResourcesContainer BatteryContainer {
        get {
            if (Instance.m_batteryContainer == null) {
                Instance.m_batteryContainer = FindObjectOfType<BatteryResourcesContainer>();
            }

            return Instance.m_batteryContainer;
        }
    }

    public static bool ModulesRepaired {
        get {
            // Survival mode always reports false; otherwise every module must be intact, and with
            // no modules found the result is true.
            if (!SaveManager.Instance.SaveData.gameData.survivalMode) {
                for (int i = 0; i < Modules.Length; i++) {
                    if (Modules[i].IsBroken) {
                        return false;
                    }
                }

                return true;
            } else {
                return false;
            }
        }
    }

    public static Module[] Modules {
        get {
            // The array accessors search only once. FindObjectsOfType returns an empty array
            // rather than null, so even an empty result stays cached and objects spawned later are
            // not picked up.
            if (Instance.m_module == null) {
                Instance.m_module = FindObjectsOfType<Module>();
            }
            return Instance.m_module;
        }
    }

    public static Grave[] Graves {
        get {
            if (Instance.m_graves == null) {
                Instance.m_graves = FindObjectsOfType<Grave>();
            }
            return Instance.m_graves;
        }
    }

    public static Grave FreeGrave {
        get {
            // Returns the first grave whose IsPresent is false; when all are present it falls back
            // to the first grave.
            for (int i = 0; i < Graves.Length; i++) {
                if (!Graves[i].IsPresent) {
                    return Graves[i];
                }
            }
            return Graves[0];
        }
    }

    public static Heater[] Heaters {
        get {
            if (Instance.m_heater == null) {
                Instance.m_heater = FindObjectsOfType<Heater>();
            }
            return Instance.m_heater;
        }
    }

    public static Tree[] Trees {
        get {
            if (Instance.m_trees == null) {
                Instance.m_trees = FindObjectsOfType<Tree>();
            }

            return Instance.m_trees;

        }
    }

    public static Wastes[] Wastes {
        get {
            if (Instance.m_wastes == null) {
                Instance.m_wastes = FindObjectsOfType<Wastes>();
            }

            return Instance.m_wastes;
        }
    }

    public static Capsule[] Capsules {
        get {
            if (Instance.m_capsules == null) {
                Instance.m_capsules = FindObjectsOfType<Capsule>();
            }

            return Instance.m_capsules;
        }
    }

    public static Dictionary<string, Player> GamePlayerObjects {
        get {
            if (Instance.m_GamePlayerObjects == null) {
                // Keys are each Player's type as text; Dictionary.Add throws on a duplicate key,
                // so each type must appear only once in the scene.
                Instance.m_GamePlayerObjects = new Dictionary<string, Player>();

                Player[] players = FindObjectsOfType<Player>();

                for (int i = 0; i < players.Length; i++) {
                    Instance.m_GamePlayerObjects.Add(players[i].type.ToString(), players[i]);
                }
            }

            return Instance.m_GamePlayerObjects;
        }
    }

    public static List<Capsule> WorkingCapsules {
        get {
            // Builds a new list on every call, so callers can change it without affecting the
            // cached Capsules array.
            List<Capsule> working = new List<Capsule>();
            for (int i = 0; i < Capsules.Length; i++) {
                if (!Capsules[i].IsBroken) {
                    working.Add(Capsules[i]);
                }
            }
            return working;
        }
    }

    public static float AvarageShelterHeat {
        get {
            // Averages HeatLevelInSection over all heaters, and Take(length) keeps the whole
            // array. Enumerable.Average throws on an empty sequence, so at least one Heater must
            // exist.
            int length = Heaters.Length;
            float[] heatLevel = new float[length];
            for (int i = 0; i < length; i++) {
                heatLevel[i] = Heaters[i].HeatLevelInSection;
            }
            return heatLevel.Take(length).Average();
        }
    }

    public static GameManager Instance {
        get {
            // All the static accessors depend on this lookup, so they need a GameManager in the
            // loaded scene.
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<GameManager>();
            }

            return s_Instance;
        }
    }

    void Awake() {
        // Subscribed in Awake and removed in OnDestroy, so a destroyed manager is not called when
        // a save happens.
        ApplicationEvents.OnSave += HandleSaveData;
    }

    void Start() {
        AudioManager.Instance.StopMusic();
        StartCoroutine("CheckSaveTime");
    }

    void OnDestroy() {
        ApplicationEvents.OnSave -= HandleSaveData;
        StopAllCoroutines();
    }

    void HandleSaveData() {
        // Copies the live clock into save data whenever the OnSave event fires.
        SaveManager.Instance.SaveData.gameData.gameTime = GameTime;
    }

    void Update() {
        // With both speeds at 1, one second of frame time advances the clock by one minute; with
        // FastForwardSpeed at 4 it advances by four.
        GameTime += Time.deltaTime * FastForwardSpeed * GameSpeed;
    }

    IEnumerator CheckSaveTime() {
        while (true) {
            int lastDay = Day;
            // Example: with FastForwardSpeed 2 it waits 2 seconds. A save happens only when Day
            // differs from the value read before the wait.
            yield return new WaitForSeconds(4 / FastForwardSpeed);
            if (Day != lastDay) {
                SaveManager.Instance.SaveGame();
            }
        }
    }

    public void CheckGameOver() {
        // Stopping first means repeated calls restart the 4-second wait, so only one check runs
        // after the last call. Stopping by name works because the routine is also started by name.
        StopCoroutine("CheckGameOverRoutine");
        StartCoroutine("CheckGameOverRoutine");
    }

    IEnumerator CheckGameOverRoutine() {
        yield return new WaitForSeconds(4); //Wait a bit until all player are dead :)

        var players = FindObjectsOfType<Player>();

        var somebodyAlive = false;
        // A single living player is enough to keep the game going.
        for (var i = 0; i < players.Length; i++) {
            if (!players[i].isDead) {
                somebodyAlive = true;
            }
        }

        if (!somebodyAlive) {
            // The save is deleted before the ending is chosen. The survival branch then passes Day
            // to SaveSurvival and captures the screen before it loads its scene.
            SaveManager.Instance.DeleteGame(SaveManager.Instance.SaveData.gameData.survivalMode);
            if (!SaveManager.Instance.SaveData.gameData.survivalMode) {
                SceneLoader.Instance.LoadSceneWithFader("GameOver");
            } else {
                SaveManager.Instance.SaveSurvival(Day);
                SharingManager.Instance.CaptureScreen();
                SceneLoader.Instance.LoadSceneWithFader("GameOverSurvival");
            }
        }
    }

    public void CheckFlyAway() {
        // Only story mode polls for flying away; the restart keeps two polling loops from running
        // at once.
        if (!SaveManager.Instance.SaveData.gameData.survivalMode) {
            StopCoroutine("CheckFlyAwayRoutine");
            StartCoroutine("CheckFlyAwayRoutine");
        }
    }

    IEnumerator CheckFlyAwayRoutine() {
        while (true) {
            // Polls every 2 seconds for the lifetime of the manager instead of stopping after one
            // check.
            yield return new WaitForSeconds(2);

            var playersInArea = FindObjectsOfType<Player>().ToList();

            // Check for dead players so we don't count them
            for (var i = playersInArea.Count - 1; i >= 0; i--) {
                // Iterating backwards keeps the remaining indices valid while dead players are
                // removed.
                if (playersInArea[i].isDead) {
                    playersInArea.Remove(playersInArea[i]);
                }
            }

            var readyPlayers = 0;
            for (var i = 0; i < playersInArea.Count; i++) {
                // A player counts as ready only while it is performing the FlyAway action.
                if (playersInArea[i].CurrentAction == Player.Action.FlyAway && playersInArea[i].doingAction)
                    readyPlayers++;
            }

            // With no living players left, the game is over instead.
            if (playersInArea.Count > 0 && playersInArea.Count == readyPlayers) {
                EndGameAchievement(playersInArea);
                SceneLoader.Instance.LoadSceneWithFader("Outro");
            }
        }
    }

    /// <summary>
    /// Unlocks exactly one achievement: patientZero if any player has SymmetryLevel exactly 1,
    /// otherwise sundayTrip.
    /// </summary>
    void EndGameAchievement(List<Player> players) {
        for (var i = 0; i < players.Count; i++) {
            if (players[i].SymmetryLevel == 1f) {
                GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.patientZero);
                return;
            }
        }

        GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.sundayTrip);
    }
}
