// Stand-in for the game's achievements service (platform game services not available here): achievements are recorded and logged.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievements. An unlocked achievement is recorded once, in unlocked order, and logged. Made on
/// first use and kept across scenes.
/// </summary>
public class GameServicesManager : MonoBehaviour {

    public enum AchievementsID {
        firestarter,
        handyman,
        recycling,
        backupPower,
        subZero,
        lumberjack,
        weatherForecast,
        hardcoreSurvivor,
        patientZero,
        sundayTrip,
        engineerIsIn,
        unexpectedVisit,
        firstContact,
        bonAppetit,
        undertaker,
        scholar,
        thereWillBeBlood
    }

    static GameServicesManager s_Instance;

    public readonly List<AchievementsID> unlockedAchievements = new List<AchievementsID>();

    public static GameServicesManager Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<GameServicesManager>();
            }
            if (s_Instance == null) {
                s_Instance = new GameObject("GameServicesManager").AddComponent<GameServicesManager>();
                DontDestroyOnLoad(s_Instance.gameObject);
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Unlocking an achievement already unlocked does nothing, as with the real service.
    /// </summary>
    public void UnlockAchievement(AchievementsID id) {
        if (unlockedAchievements.Contains(id)) return;

        unlockedAchievements.Add(id);
        Debug.Log("Achievement unlocked: " + id);
    }
}
