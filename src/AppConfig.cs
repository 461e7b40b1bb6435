using UnityEngine;

/// <summary>
/// Feature flags of the build. Not a scene object: the one instance is made on first use.
/// </summary>
public class AppConfig {

    const string SurvivalUnlockedPref = "survivalUnlocked";

    static AppConfig s_Instance;

    public static AppConfig Instance {
        get {
            if (s_Instance == null) {
                s_Instance = new AppConfig();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Notifications are on in this build; NotificationManager removes itself when they are off.
    /// </summary>
    public static bool Notifications {
        get { return true; }
    }

    /// <summary>
    /// Debug unlock of the survival mode, kept in the player preferences.
    /// </summary>
    public void SetSurvivalUnlocked() {
        PlayerPrefs.SetInt(SurvivalUnlockedPref, 1);
        PlayerPrefs.Save();
        Debug.Log("Survival unlocked");
    }
}
