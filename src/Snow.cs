using UnityEngine;

/// <summary>
/// Falling snow: the snow object shows while it snows, and the storm snow object joins it in a
/// storm. The weather station starts and stops it.
/// </summary>
public class Snow : MonoBehaviour {

    [SerializeField] GameObject snow;
    [SerializeField] GameObject stormSnow;

    static Snow s_Instance;

    public static Snow Instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType<Snow>();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Shows the snow of the weather the station starts with.
    /// </summary>
    public void SetSnowOnStart() {
        switch (GameManager.WeatherStation.CurrentWeatherState) {
            case Weather.WeatherState.Snowy:
            case Weather.WeatherState.SnowyFog:
                StartSnow(false);
                break;
            case Weather.WeatherState.Storm:
                StartSnow(true);
                break;
            default:
                StopSnow();
                break;
        }
    }

    public void StartSnow(bool storm) {
        snow.SetActive(true);
        stormSnow.SetActive(storm);
    }

    public void StopSnow() {
        snow.SetActive(false);
        stormSnow.SetActive(false);
    }
}
