/*
 * Drives the in-game HUD: resource counts and low-stock warnings, energy and battery status,
 * weather icon and temperature, hour and day, and the pause and fast-forward buttons. Resource
 * texts refresh only when ApplicationEvents.OnResourcesUIupdate fires; Awake subscribes to it and
 * OnDestroy removes the handler. The other readouts are polled from GameManager every fifth frame
 * in Update. Pause and fast-forward share the isFastforward flag: DisablePause resumes the
 * fast-forward animation and loop sound when it is set, EnablePause stops them, and FastForward
 * also lifts an active pause.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Rewired;

using TMPro;

public class GameUiView : MonoBehaviour
{
    public static readonly string HOUR_FORMAT = "{0}:00";
    /// <summary>
    /// TextMeshPro rich text: a count of 12 with capacity 40 renders as "12/&lt;b&gt;40&lt;/b&gt;",
    /// with the capacity in bold.
    /// </summary>
    public static readonly string RESOURCES_FORMAT = "{0}/<b>{1}</b>";
    /// <summary>
    /// Battery time left in hours; for example, 3 becomes "&lt;b&gt;3&lt;/b&gt;h".
    /// </summary>
    public static readonly string RESOURCES_HOUR_FORMAT = "<b>{0}</b>h";
    public static readonly string TEMPERATURE_FORMAT = "<b>{0}</b><sup>O</sup>";

    public static readonly int RESOURCES_WARNING_COUNT = 5;

    [Header("Resources Properties")] [SerializeField] private TextMeshProUGUI woodMesh;

    [SerializeField] private TextMeshProUGUI foodMesh;

    [SerializeField] private TextMeshProUGUI electroMesh;

    [SerializeField] private TextMeshProUGUI batteryMesh;
    
    [Space(10)] [SerializeField] private GameObject woodWarning;

    [SerializeField] private GameObject foodWarning;

    [SerializeField] private GameObject electroWarning;
    
    /// <summary>
    /// Plays "resourcesWarning" while any of the three resources is at or below a quarter of its
    /// capacity, and "Idle" otherwise.
    /// </summary>
    [SerializeField] private Animator resourcesLevelAnim;

    /// <summary>
    /// Swapped between barNormal and barBattery by SetEnergyStatus, depending on whether the
    /// battery bar is in use.
    /// </summary>
    [Space(10)] [SerializeField] private Image leftBarBg;

    [SerializeField] private Sprite barNormal;

    [SerializeField] private Sprite barBattery;

    [Space(10)] [SerializeField] private Image energyImage;

    [SerializeField] private Sprite energyOn;

    [SerializeField] private Sprite energyOff;

    [Header("Time Properties")] [SerializeField] private TextMeshProUGUI hourMesh;

    [SerializeField] private TextMeshProUGUI dayMesh;

    [Header("Weather Properties")] [SerializeField] private TextMeshProUGUI temperatureMesh;

    [SerializeField] private Image temperatureImage;

    /// <summary>
    /// The four temperature sprites are chosen by SetWeatherIcon: no data, sunny, snowy, or the
    /// cold-warning sprite.
    /// </summary>
    [Space(10)] public Sprite temperatureNoData;

    public Sprite temperatureSunny;

    public Sprite temperatureSnowy;

    public Sprite temperatureDeath;

    [Header("Pause Properties")] [Space(20)] [SerializeField]
    private Sprite pauseActive;

    [SerializeField] private Sprite pauseInactive;

    [Space(10)] [SerializeField] private Image pauseButton;

    [Space(20)] [SerializeField] private Animator fastForwardAnim;
    /// <summary>
    /// Set only by FastForward; the pause methods read it to decide whether to resume or stop the
    /// fast-forward animation and sound.
    /// </summary>
    private bool isFastforward;

    private static GameUiView s_Instance;

    /// <summary>
    /// Looks up the scene instance with FindObjectOfType on first access and caches it. The search
    /// runs again if the cached object has been destroyed, because Unity's == null check is true
    /// for destroyed objects.
    /// </summary>
    public static GameUiView Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<GameUiView>();
            }

            return s_Instance;
        }
    }

    private void Awake()
    {
        // Resource texts are event-driven rather than polled, so they update only when this event
        // is raised.
        ApplicationEvents.OnResourcesUIupdate += UpdateResources;
    }

    void Start()
    {
        // Forces normal speed and the inactive pause sprite, so the scene starts unpaused.
        DisablePause();
        ApplicationEvents.OnChangeView.Invoke(ViewList.ViewType.None);
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnResourcesUIupdate -= UpdateResources;

        // AudioManager may already be gone during scene teardown, so the fast-forward loop is
        // stopped only if it still exists.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.ui_FastForward);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // optimization, not executed every frame!
        if (Time.frameCount % 5 == 0)
        {
            // These run on frames whose count is divisible by 5; at 60 fps that is 12 refreshes
            // per second.
            SetEnergyStatus();
            SetWeatherIcon();
            SetTemperature();

            SetTime(GameManager.GameTime);
        }
    }

    #region UI Update

    private void UpdateResources()
    {
        // Each text shows the current count over the capacity for the container's current level.
        woodMesh.text = string.Format(RESOURCES_FORMAT, GameManager.WoodContainer.ResourcesCount,
            GameManager.WoodContainer.MaxCapacityOnCurrentLevel);
        foodMesh.text = string.Format(RESOURCES_FORMAT, GameManager.FoodContainer.ResourcesCount,
            GameManager.FoodContainer.MaxCapacityOnCurrentLevel);
        electroMesh.text = string.Format(RESOURCES_FORMAT, GameManager.ElectroContainer.ResourcesCount,
            GameManager.ElectroContainer.MaxCapacityOnCurrentLevel);


        var woodSpace = GameManager.WoodContainer.FreeSpace;
        var foodSpace = GameManager.FoodContainer.FreeSpace;
        var electroSpace = GameManager.ElectroContainer.FreeSpace;

        // check for every resources - a quarter - warning text - blink animation
        if (GameManager.WoodContainer.ResourcesCount <=
            GameManager.WoodContainer.MaxCapacityOnCurrentLevel / 4
            || GameManager.FoodContainer.ResourcesCount <=
            GameManager.FoodContainer.MaxCapacityOnCurrentLevel / 4
            || GameManager.ElectroContainer.ResourcesCount <=
            GameManager.ElectroContainer.MaxCapacityOnCurrentLevel / 4)
        {
            resourcesLevelAnim.Play("resourcesWarning");
        }
        else if (GameManager.WoodContainer.ResourcesCount >
            GameManager.WoodContainer.MaxCapacityOnCurrentLevel / 4
            && GameManager.FoodContainer.ResourcesCount >
            GameManager.FoodContainer.MaxCapacityOnCurrentLevel / 4
            && GameManager.ElectroContainer.ResourcesCount >
            GameManager.ElectroContainer.MaxCapacityOnCurrentLevel / 4)
        {
            resourcesLevelAnim.Play("Idle");
        }

        // check for every resources - a quarter - small warning image
        if (GameManager.WoodContainer.ResourcesCount <=
            GameManager.WoodContainer.MaxCapacityOnCurrentLevel / 4)
            woodWarning.SetActive(true);
        else
            woodWarning.SetActive(false);

        // Each small warning icon uses the same quarter threshold and is set independently of the
        // others. For example, capacity 40 gives a threshold of 10, so a count of 10 shows the
        // icon and 11 hides it.
        if (GameManager.FoodContainer.ResourcesCount <=
            GameManager.FoodContainer.MaxCapacityOnCurrentLevel / 4)
            foodWarning.SetActive(true);
        else
            foodWarning.SetActive(false);

        if (GameManager.ElectroContainer.ResourcesCount <=
            GameManager.ElectroContainer.MaxCapacityOnCurrentLevel / 4)
            electroWarning.SetActive(true);
        else
            electroWarning.SetActive(false);
    }

    private void SetTemperature()
    {
        // An unpowered or broken weather station shows "--" instead of a reading.
        if (!GameManager.WeatherStation.GotPower || GameManager.WeatherStation.IsBroken)
        {
            temperatureMesh.text = string.Format(TEMPERATURE_FORMAT,
                "--");
        }
        else
        {
            // The cast truncates toward zero, so -3.7 displays as -3.
            temperatureMesh.text = string.Format(TEMPERATURE_FORMAT,
                ((int) GameManager.WeatherStation.CurrentTemperature).ToString());
        }
    }

    private void SetWeatherIcon()
    {
        // Uses the same no-data condition as SetTemperature, so the icon and the number agree.
        if (!GameManager.WeatherStation.GotPower || GameManager.WeatherStation.IsBroken)
        {
            temperatureImage.sprite = temperatureNoData;
            return;
        }

        // The warning-temperature check comes before the weather state, so a reading at or below
        // WarningTemperature shows the death sprite even on a sunny day.
        if (GameManager.WeatherStation.CurrentTemperature <= WeatherSettings.WarningTemperature)
        {
            temperatureImage.sprite = temperatureDeath;
            return;
        }

        // Only Sunny has its own sprite; every other weather state falls through to the snowy
        // sprite.
        switch (GameManager.WeatherStation.CurrentWeatherState)
        {
            case Weather.WeatherState.Sunny:
                temperatureImage.sprite = temperatureSunny;
                break;
            default:
                temperatureImage.sprite = temperatureSnowy;
                break;
        }
    }

    private void SetTime(float gameTime)
    {
        // Shows whole hours only; HourOfDay 14 renders as "14:00".
        hourMesh.text = string.Format(HOUR_FORMAT,
            GameManager.HourOfDay.ToString());

        // Day is shown plus one, so Day 0 displays as "1".
        dayMesh.text = (GameManager.Day + 1).ToString();
    }
    #endregion

    #region Pause

    /// <summary>
    /// Toggles pause. In this class GameSpeed is only set to NormalGameSpeed or 0, so a speed at or
    /// above normal means running and leads to a pause, and anything lower resumes. OnGamePause
    /// carries the new paused state.
    /// </summary>
    public void PauseGame()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);

        if (GameManager.GameSpeed >= TimeSettings.NormalGameSpeed)
        {
            EnablePause();

            ApplicationEvents.OnGamePause.Invoke(true);
        }
        else
        {
            DisablePause();

            ApplicationEvents.OnGamePause.Invoke(false);
        }
        
        // Runs a full garbage collection on every press, whether pausing or resuming.
        GC.Collect();
    }

    /// <summary>
    /// Without a battery, a broken power plant makes the energy icon follow the shared no-power
    /// light animation (0 is off, -1 or 1 is on), so it blinks with the lights, and a working plant
    /// shows it on. With a battery, a broken plant shows the hours left on a battery bar.
    /// </summary>
    private void SetEnergyStatus()
    {
        // no battery unlocked
        if (!GameManager.BatteryContainer.IsUnlocked)
        {
            // if battery is locked - just energy sprite with on/off if the main power plant is working or not
            batteryMesh.text = string.Empty;

            if (GameManager.Powerplant.IsBroken)
            {
                // Animation states other than 0, -1 and 1 leave the sprite as it was.
                switch (ObjectLightNoPowerSynchro.Instance.powerLightAnimState)
                {
                    case 0:
                    {
                        energyImage.sprite = energyOff;
                        break;
                    }
                    case -1:
                    case 1:
                        energyImage.sprite = energyOn;
                        break;
                }
            }
            else
            {
                energyImage.sprite = energyOn;
            }

            // With the battery locked the bar is reset to normal, and the method returns before
            // any battery handling.
            leftBarBg.sprite = barNormal;
            return;
        }

        // have battery
        if (GameManager.Powerplant.IsBroken)
        {
            // With the plant broken, the hours left on the battery appear on the battery bar.
            batteryMesh.text = string.Format(RESOURCES_HOUR_FORMAT, GameManager.BatteryContainer.GetTimeLeftInHours());


            leftBarBg.sprite = barBattery;
        }
        else
        {
            batteryMesh.text = string.Empty;

            leftBarBg.sprite = barNormal;
        }
    }

    /// <summary>
    /// Restores normal speed. If fast-forward is on, it also restarts the "Fast" animation and the
    /// loop sound that EnablePause stopped.
    /// </summary>
    private void DisablePause()
    {
        GameManager.GameSpeed = TimeSettings.NormalGameSpeed;
        pauseButton.sprite = pauseInactive;

        if (isFastforward)
        {
            fastForwardAnim.Play("Fast");
            AudioManager.Instance.PlaySimpleLoop(AudioManager.Instance.ui_FastForward);
        }
    }

    /// <summary>
    /// Sets speed to 0. The fast-forward animation idles and its sound stops, but isFastforward
    /// stays set so DisablePause can restore both.
    /// </summary>
    private void EnablePause()
    {
        GameManager.GameSpeed = 0f;
        pauseButton.sprite = pauseActive;

        if (isFastforward)
        {
            fastForwardAnim.Play("FastIdle");
            AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.ui_FastForward);
        }
    }
    #endregion

    #region FastForward

    /// <summary>
    /// Toggles FastForwardSpeed between FastGameSpeed and 1. The loop sound starts only while the
    /// game is running; if paused, the pause-lifting step below starts it through DisablePause.
    /// </summary>
    public void FastForward()
    {
        AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);

        if (GameManager.FastForwardSpeed != TimeSettings.FastGameSpeed)
        {
            GameManager.FastForwardSpeed = TimeSettings.FastGameSpeed;

            fastForwardAnim.Play("Fast");
            isFastforward = true;

            // play loop sound when game is running
            if (GameManager.GameSpeed > 0)
            {
                AudioManager.Instance.PlaySimpleLoop(AudioManager.Instance.ui_FastForward);
            }
        }
        else
        {
            GameManager.FastForwardSpeed = 1f;

            fastForwardAnim.Play("Normal");
            isFastforward = false;
            AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.ui_FastForward);
        }

        // Listeners receive the new fast-forward state after the toggle.
        ApplicationEvents.OnFastForward.Invoke(isFastforward);

        // disable pause mode
        if (GameManager.GameSpeed == 0)
        {
            DisablePause();

            ApplicationEvents.OnGamePause.Invoke(false);
        }
    }

    #endregion
}
