/// <summary>
/// Feature flags of the build. Not a scene object: the one instance is made on first use.
/// </summary>
public class AppConfig {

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
    /// Debug unlock of the survival mode, which is never locked here.
    /// </summary>
    public void SetSurvivalUnlocked() {
    }
}
