/*
 * Drives the weather, temperature, day and night shown in the scene, along with the station's own
 * repair and upgrade state, from the static forecast in WeatherForecast. Start restores saved
 * state and then applies daylight, temperature, weather, fog, snow, wind and sky at once. Update
 * watches the hour for day and night edges and, each frame, reads the current day part's weather.
 * A weather change starts coroutines that ease wind and temperature over game time; each is
 * restarted by name, so a new change replaces a running one. Repair and upgrade spend electro
 * resources and compare GameManager.GameTime with stored start and finish times, which
 * HandleSaveData writes on save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeatherStation : MonoBehaviour, IDamageable
{
    [Header("Weather Station Properties")]
    [SerializeField] Animator lightAnimator;
    [SerializeField] SpriteRenderer containerImage;
    [SerializeField] Sprite[] upgradeSprite;
    [SerializeField] public int[] maxCapacityOnLevel;
    [SerializeField] public int[] repairElectroCost;
    [SerializeField] public int[] nextUpgradeElectroCost;
    public bool isUpgrading;
    public bool isRepairing;
    [HideInInspector] public float repairProgress;
    [HideInInspector] public float upgradeProgress;
    private float repairStartTime;
    private float upgradeStartTime;
    private float repairFinishTime;
    private float upgradeFinishTime;
    [HideInInspector] public int maxLevel;
    private bool m_gotPower;
    private bool m_isBroken;
    private float m_SymmetryLevel;
    private int m_currentLevel;
    /// <summary>
    /// One instance is shared by every coroutine here, so yielding does not allocate a new
    /// WaitForEndOfFrame each frame.
    /// </summary>
    WaitForEndOfFrame deleyFrame = new WaitForEndOfFrame();

    [Header("Weather Properties")]
    [SerializeField] float windSpeedSunny;
    [SerializeField] float windSpeedSnowy;
    [SerializeField] float windSpeedSnowyFog;
    [SerializeField] float windSpeedStorm;
    [SerializeField] SpriteRenderer darkSkySprite;
    public float windSpeed = 1f;
    /// <summary>
    /// Goal for SetWindSpeedRoutine, which reads it only once, when it starts, so it must be set
    /// before the routine begins.
    /// </summary>
    float targetWindSpeed;
    Weather.WeatherState m_currentWeatherState;
    /// <summary>
    /// Remembers whether the cold notification is showing, so SetTemperatureWarning raises and
    /// clears it only once per crossing of the warning temperature.
    /// </summary>
    bool warningShowInvoked = false;
    bool m_IsDay;
    bool m_IsSunLight;
    public float m_CurrentTemperature;

    /// <summary>
    /// Every assignment refreshes the status light, even when the value is unchanged.
    /// </summary>
    public bool GotPower
    {
        get { return m_gotPower; }
        set
        {
            m_gotPower = value; // true - has power, false - no power
            SetContainerLight();
        }
    }

    /// <summary>
    /// Every assignment, not only a change, calls BreakManager to add or remove the station and
    /// then refreshes the light.
    /// </summary>
    public bool IsBroken
    {
        get { return m_isBroken; }
        set
        {
            m_isBroken = value;
            if (IsBroken == true)
            {
                BreakManager.AddBrokenIDamagable(this);
            }
            else
            {
                BreakManager.RemoveBrokenIDamagable(this);
            }
            SetContainerLight();
        }
    }

    /// <summary>
    /// A value of 1 or more breaks the station; assigning a lower value does not clear IsBroken.
    /// </summary>
    public float SymmetryLevel
    {
        get { return m_SymmetryLevel; }
        set
        {
            m_SymmetryLevel = value;
            if (SymmetryLevel >= 1)
            {
                IsBroken = true;
            }
        }
    }

    public float FixTime
    {
        get
        {
            return repairFinishTime;
        }
    }

    /// <summary>
    /// Indexed by level, so maxCapacityOnLevel needs an entry for every level up to maxLevel, which
    /// Awake takes from the sprite count.
    /// </summary>
    public int MaxCapacityOnCurrentLevel
    {
        get
        {
            return maxCapacityOnLevel[CurrentLevel];
        }
    }

    public int MaxCapacityTotal
    {
        get
        {
            return maxCapacityOnLevel[maxLevel];
        }
    }

    /// <summary>
    /// Assigning swaps the container sprite, so the value must be a valid upgradeSprite index.
    /// </summary>
    public int CurrentLevel
    {
        get
        {
            return m_currentLevel;
        }
        set
        {
            m_currentLevel = value;
            ChangeSprite(m_currentLevel);
        }
    }

    #region WeatherStorage

    /// <summary>
    /// Creates ten days on first use and adds ten more whenever Day + 5 reaches the count, keeping
    /// at least six days from today onward; e.g. Day 5 with 10 entries grows to 20.
    /// </summary>
    public List<Weather> Forecast
    {
        get
        {
            if (WeatherForecast.Forecast == null)
            {
                WeatherForecast.Create(10);
            }
            if ((GameManager.Day + 5) >= WeatherForecast.Forecast.Count)
            {
                WeatherForecast.Create(10);
            }

            return WeatherForecast.Forecast;
        }
        // Replaces the shared static list; a null value makes the next read build a new one.
        set
        {
            WeatherForecast.Forecast = value;
        }
    }


    public Weather.WeatherState CurrentWeatherState
    {
        get { return m_currentWeatherState; }
        set
        {
            // Effects run only on an actual change, and only after the field is updated, because
            // ChangeWeather and SetDayLight read CurrentWeatherState.
            if (value != m_currentWeatherState)
            {
                m_currentWeatherState = value;

                Debug.Log("set weather type: " +  CurrentWeatherState.ToString());
                ChangeWeather();
                SetDayLight();
                LerpTemp();
            }
            m_currentWeatherState = value;
        }
    }

    public bool IsDay
    {
        get { return m_IsDay; }
        set
        {
            m_IsDay = value;
        }
    }

    /// <summary>
    /// Needs both a day hour and Sunny weather; any other state, or a night hour, gives false.
    /// </summary>
    public bool IsSunLight
    {
        get
        {
            if(IsDayHour() == true && CurrentWeatherState == Weather.WeatherState.Sunny)
            {
                m_IsSunLight = true;
            }
            else
            {
                m_IsSunLight = false;
            }
            return m_IsSunLight;
        }
    }

    public float CurrentTemperature
    {
        get { return m_CurrentTemperature; }
        set { m_CurrentTemperature = value; }
    }

    /// <summary>
    /// At night, NightTemperature is scaled by difficulty (1 on Easy, 1.25 on Medium, 1.4
    /// otherwise) or by 1.25 in survival mode, e.g. -20 becomes -28 on Hard; by day, Temperature is
    /// used unscaled.
    /// </summary>
    public float TargetTemperature
    {
        get
        {
            if (IsDay == false)
            {
                if (SaveManager.Instance.SaveData.gameData.survivalMode == false)
                {
                    if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Easy)
                    {
                        return Forecast[GameManager.Day].NightTemperature;
                    }
                    else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Medium)
                    {
                        return Forecast[GameManager.Day].NightTemperature * 1.25f;
                    }
                    else
                    {
                        return Forecast[GameManager.Day].NightTemperature * 1.4f;
                    }
                }
                else
                {
                    return Forecast[GameManager.Day].NightTemperature * 1.25f;
                }
            }
            return Forecast[GameManager.Day].Temperature;
        }
    }
    #endregion

    /// <summary>
    /// OnDestroy undoes these subscriptions; maxLevel comes from the sprite count, which the level
    /// arrays are indexed against.
    /// </summary>
    private void Awake()
    {
        ApplicationEvents.OnNoPower += NotifyNoEnergy;
        ApplicationEvents.OnGamePause += OnPause;
        ApplicationEvents.OnSave += HandleSaveData;
        maxLevel = upgradeSprite.Length - 1;

    }

    /// <summary>
    /// Saved state is restored first; IsDay must be set before SetDayTempOnStart because
    /// TargetTemperature reads it, and SetWeatherType must run before SetWindOnStart, which reads
    /// CurrentWeatherState.
    /// </summary>
    private void Start()
    {
        CurrentLevel = SaveManager.Instance.SaveData.gameData.WeatherStation.currentLevel;
        
        isRepairing = SaveManager.Instance.SaveData.gameData.WeatherStation.isRepairing;
        // Saved times are game times, so the restarted routine resumes its progress instead of
        // starting over.
        if (isRepairing == true)
        {
            repairStartTime = SaveManager.Instance.SaveData.gameData.WeatherStation.repairStartTime;
            repairFinishTime = SaveManager.Instance.SaveData.gameData.WeatherStation.repairEndTime;
            StartCoroutine("RepairRoutine");
        }

        isUpgrading = SaveManager.Instance.SaveData.gameData.WeatherStation.isUpgrading;
        if (isUpgrading == true)
        {
            upgradeStartTime = SaveManager.Instance.SaveData.gameData.WeatherStation.upgradeStartTime;
            upgradeFinishTime = SaveManager.Instance.SaveData.gameData.WeatherStation.upgradeEndTime;
            StartCoroutine("UpgradeRoutine");
        }

        IsBroken = SaveManager.Instance.SaveData.gameData.WeatherStation.isBroken;
        
        // Restored after IsBroken, so a saved value of 1 or more marks the station broken again
        // through the setter.
        SymmetryLevel = SaveManager.Instance.SaveData.gameData.WeatherStation.symmetryLevel;
        Forecast = SaveManager.Instance.SaveData.gameData.WeatherStation.forecast;

        SetDaytimeOnStart();
        SetDayTempOnStart();

        SetWeatherType();
        SetFogOnStart();
        SetSnowOnStart();
        SetWindOnStart();
        SetDarkSkyColorOnStart();
        SetSunlightOnStart();

        AudioManager.Instance.PlaySimpleLoop(AudioManager.Instance.game_wind);
    }

    private void OnDestroy()
    {
        ApplicationEvents.OnNoPower -= NotifyNoEnergy;
        ApplicationEvents.OnGamePause -= OnPause;
        ApplicationEvents.OnSave -= HandleSaveData;
        if(AudioManager.Instance != null)
        {
            AudioManager.Instance.StopSimpleLoop(AudioManager.Instance.game_wind);
        }
        
    }

    /// <summary>
    /// Runs on ApplicationEvents.OnSave; start and finish times are written only while their job
    /// runs, so otherwise the stored values stay as they were.
    /// </summary>
    private void HandleSaveData()
    {
        SaveManager.Instance.SaveData.gameData.WeatherStation.currentLevel = CurrentLevel;
        SaveManager.Instance.SaveData.gameData.WeatherStation.isRepairing = isRepairing;
        if (isRepairing == true)
        {
            SaveManager.Instance.SaveData.gameData.WeatherStation.repairStartTime = repairStartTime;
            SaveManager.Instance.SaveData.gameData.WeatherStation.repairEndTime = repairFinishTime;
        }
        SaveManager.Instance.SaveData.gameData.WeatherStation.isUpgrading = isUpgrading;
        if (isUpgrading == true)
        {
            SaveManager.Instance.SaveData.gameData.WeatherStation.upgradeStartTime = upgradeStartTime;
            SaveManager.Instance.SaveData.gameData.WeatherStation.upgradeEndTime = upgradeFinishTime;
        }
        SaveManager.Instance.SaveData.gameData.WeatherStation.isBroken = IsBroken;
        SaveManager.Instance.SaveData.gameData.WeatherStation.symmetryLevel = SymmetryLevel;
        SaveManager.Instance.SaveData.gameData.WeatherStation.forecast = Forecast;
    }

    /// <summary>
    /// IsDay holds the last applied half of the day, so each branch runs once at sunrise or
    /// nightfall rather than every frame; from Day 29 on, sunrise unlocks hardcoreSurvivor.
    /// </summary>
    private void Update()
    {
        if (IsDayHour() == true && IsDay == false)
        {
            OverlayNightCamera.Instance.SetDayNight(false, false);
            IsDay = true;
            LerpTemp();
            SetDayLight();
            Debug.Log("Weather station set day");
            if(GameManager.Day >= 29)
                    GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.hardcoreSurvivor);
        }
        else if (IsDayHour() == false && IsDay == true)
        {
            OverlayNightCamera.Instance.SetDayNight(true, false);
            IsDay = false;
            LerpTemp();
            SetDayLight();
            SetDarkSkyColor();
            Debug.Log("Weather station set night");
            GameCamera.Instance.IsQuake = false;
        }

        // Runs every frame, but the CurrentWeatherState setter ignores repeats, so effects restart
        // only when the day part's state differs.
        SetWeatherType();
        SetTemperatureWarning();
    }

    /// <summary>
    /// Priority is repairing, then broken, then no power, then working, so the repair animation
    /// shows even on a broken or unpowered station.
    /// </summary>
    private void SetContainerLight()
    {
        if (isRepairing == true)
        {
            lightAnimator.Play("weatherStationLightRepairing");
        }
        else if (IsBroken == true)
        {
            lightAnimator.Play("weatherStationLightNotWorking");
        }
        else
        {
            if (GotPower == false)
            {
                lightAnimator.Play("weatherStationLightNoPower");
            }
            else
            {
                lightAnimator.Play("weatherStationLightWorking");
            }
        }
    }

    /// <summary>
    /// Uses fixed wind targets per state; the serialized windSpeed fields are read only by
    /// SetWindOnStart.
    /// </summary>
    private void ChangeWeather()
    {
        switch (CurrentWeatherState)
        {
            case Weather.WeatherState.Snowy:
                Fog.Instance.StopFog();
                SetWindSpeed(0.6f);
                Snow.Instance.StartSnow(false);
                break;
            case Weather.WeatherState.SnowyFog:
                Fog.Instance.StartFog(false);
                SetWindSpeed(0.7f);
                Snow.Instance.StartSnow(false);
                break;
            case Weather.WeatherState.Sunny:
                Fog.Instance.StopFog();
                SetWindSpeed(0.3f);
                Snow.Instance.StopSnow();
                break;
            case Weather.WeatherState.Storm:
                Fog.Instance.StartFog(true);
                SetWindSpeed(1);
                Snow.Instance.StartSnow(true);
                break;
        }
    }

    /// <summary>
    /// Stopping by name before starting restarts the ease from the current windSpeed; StopCoroutine
    /// by name works only on coroutines started by name.
    /// </summary>
    private void SetWindSpeed(float newSpeed)
    {
        targetWindSpeed = newSpeed;
        StopCoroutine("SetWindSpeedRoutine");
        StartCoroutine("SetWindSpeedRoutine");
    }

    private void SetDarkSkyColor()
    {
        StopCoroutine("SetDarkSkyColorRoutine");
        StartCoroutine("SetDarkSkyColorRoutine");
    }

    private IEnumerator SetDarkSkyColorRoutine()
    {
        Color skyColor = Color.white;
        // Darkness grows linearly with the day count, and Lerp clamps it; e.g. day 15 of 30
        // targets alpha 0.5.
        float targetAlpha = Mathf.Lerp(0, 1, (float)GameManager.Day / (float)TimeSettings.GamelengthDays);
        float time = TimeSettings.LerpDuration;
        float timer = 0f;
        float start = darkSkySprite.color.a;

        while (timer < time)
        {
            skyColor.a = Mathf.Lerp(start, targetAlpha, timer / time);
            // The timer scales with game speed and fast forward, so the fade follows game time;
            // the assignment after the loop lands exactly on the target.
            timer += TimeSettings.ChangeWeatherConditionSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
            darkSkySprite.color = skyColor;
            yield return deleyFrame;
        }
        skyColor.a = targetAlpha;
        darkSkySprite.color = skyColor;
    }

    /// <summary>
    /// Returns 1 once the next level is the last; e.g. with maxLevel 3, level 0 gives 1/3 and level
    /// 2 gives 1.
    /// </summary>
    public float GetNextLevelUpgradeProgress()
    {
        if (CurrentLevel + 1 >= (maxLevel))
            return 1f;
        return (float)(CurrentLevel + 1) / (float)maxLevel;
    }

    public float GetCurrentLevelUpgradeProgress()
    {
        return (float)CurrentLevel / (float)maxLevel;
    }

    public void Repair()
    {
        Debug.Log("repair");
        repairStartTime = GameManager.GameTime;
        // Duration is RepairFactor times the level's repair cost, and the same cost is taken from
        // the electro container at once.
        repairFinishTime = repairStartTime + (TimeSettings.RepairFactor * repairElectroCost[CurrentLevel]);
        GameManager.ElectroContainer.ResourcesCount -= repairElectroCost[CurrentLevel];
        isRepairing = true;
        
        StartCoroutine("RepairRoutine");
    }

    private IEnumerator RepairRoutine()
    {
        SetContainerLight();
        while (isRepairing == true)
        {
            // Yields first, so progress is first measured one frame after starting.
            yield return deleyFrame;
            float diff = repairFinishTime - repairStartTime;
            float curDiff = repairFinishTime - GameManager.GameTime;
            // Progress is elapsed over total game time; e.g. start 100, finish 150 and now 125
            // give 0.5.
            repairProgress = (100f - ((curDiff * 100f) / diff)) / 100f;
            if (repairProgress >= 1f)
            {
                // isRepairing is cleared before IsBroken so that the light refresh in the IsBroken
                // setter no longer picks the repairing animation; clearing it also ends the loop.
                isRepairing = false;
                IsBroken = false;
                SymmetryLevel = 0f;
                ApplicationEvents.OnWorldSpaceCanvasUpdate();
                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_repairDone, gameObject.transform.position);
                GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.handyman);
            }
        }
    }

    /// <summary>
    /// Does nothing at maxLevel; otherwise it mirrors Repair, using UpgradeFactor and the upgrade
    /// cost for the current level.
    /// </summary>
    public void Upgrade()
    {
        Debug.Log("Upgrade");
        if (CurrentLevel == maxLevel)
            return;
        
        upgradeStartTime = GameManager.GameTime;
        upgradeFinishTime = upgradeStartTime + (TimeSettings.UpgradeFactor * nextUpgradeElectroCost[CurrentLevel]);
        GameManager.ElectroContainer.ResourcesCount -= nextUpgradeElectroCost[CurrentLevel];
        isUpgrading = true;
        StartCoroutine("UpgradeRoutine");
    }

    private IEnumerator UpgradeRoutine()
    {
        while (isUpgrading == true)
        {
            yield return deleyFrame;
            float diff = upgradeFinishTime - upgradeStartTime;
            float curDiff = upgradeFinishTime - GameManager.GameTime;
            upgradeProgress = (100f - ((curDiff * 100f) / diff)) / 100f;
            if (upgradeProgress >= 1f)
            {
                isUpgrading = false;
                // The setter swaps the sprite; reaching maxLevel unlocks the weatherForecast
                // achievement.
                CurrentLevel += 1;
                ApplicationEvents.OnWorldSpaceCanvasUpdate();
                AudioManager.Instance.SetPositionAndPlay(AudioManager.Instance.game_upgradeDone, gameObject.transform.position);

                if (CurrentLevel == maxLevel)
                {
                    GameServicesManager.Instance.UnlockAchievement(GameServicesManager.AchievementsID.weatherForecast);
                }
            }
        }
    }

    private IEnumerator SetWindSpeedRoutine()
    {
        float time = TimeSettings.LerpDuration;
        float timer = 0.0f;
        float start = windSpeed;
        float end = targetWindSpeed;

        while (timer < time)
        {
            windSpeed = Mathf.Lerp(start, end, timer / time);
            // The wind loop's volume follows windSpeed throughout the ease.
            AudioManager.Instance.game_wind.volume = windSpeed;
            timer += TimeSettings.ChangeWeatherConditionSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
            yield return deleyFrame;
        }
    }

    /// <summary>
    /// The notification is raised on the first frame at or below WarningTemperature and cleared on
    /// the first frame above it.
    /// </summary>
    private void SetTemperatureWarning()
    {
        if (CurrentTemperature <= WeatherSettings.WarningTemperature && warningShowInvoked == false)
        {
            warningShowInvoked = true;
            ApplicationEvents.OnNotification(NotificationManager.Type.ColdOutside, true);
        }
        if (CurrentTemperature > WeatherSettings.WarningTemperature && warningShowInvoked == true)
        {
            warningShowInvoked = false;
            ApplicationEvents.OnNotification(NotificationManager.Type.ColdOutside, false);
        }
    }

    #region Weather methods
    /// <summary>
    /// Picks which of the day's three states applies; e.g. with DayStartHour 6, WeatherChangeHour
    /// 12 and NightStartHour 20, hour 8 gives 0, hour 15 gives 1, and hours 19, 22 or 3 give 2.
    /// </summary>
    private void SetWeatherType() 
    {
        int dayPart = 2;



        if (GameManager.HourOfDay >= WeatherSettings.DayStartHour && GameManager.HourOfDay < WeatherSettings.WeatherChangeHour)
        {
            dayPart = 0;
        }
        else if (GameManager.HourOfDay >= WeatherSettings.WeatherChangeHour && GameManager.HourOfDay < WeatherSettings.NightStartHour - 1)
        {
            dayPart = 1;
        }

        // Reading Forecast here may extend the forecast, so the list keeps growing as days pass.
        CurrentWeatherState = Forecast[GameManager.Day].type[dayPart];      
    }

    private void SetDayLight()
    {
        if (IsSunLight == true)
        {
            ApplicationEvents.OnSunnyWeather(true, false);
        }
        else
        {
            ApplicationEvents.OnSunnyWeather(false, false);
        }
    }

    private void LerpTemp()
    {
        StopCoroutine("SetTempRoutine");
        StartCoroutine("SetTempRoutine");
    }

    /// <summary>
    /// The target is read again on each step, so the ease follows day and night switches made while
    /// it runs.
    /// </summary>
    private IEnumerator SetTempRoutine()
    {
        float time = TimeSettings.LerpDuration;
        float timer = 0.0f;

        float startingTemperature = CurrentTemperature;
        while (timer <= time)
        {
            CurrentTemperature = Mathf.Lerp(startingTemperature, TargetTemperature, WeatherSettings.TemperatureChangeCurve.Evaluate(timer / time));
            timer += TimeSettings.ChangeWeatherTemperatureSpeed * Time.deltaTime * GameManager.GameSpeed * GameManager.FastForwardSpeed;
            // Three yields per step mean the timer gains one frame's delta every three frames, so
            // the ease takes about three times as long in real time.
            yield return deleyFrame;
            yield return deleyFrame;
            yield return deleyFrame;
        }
    }
    #endregion

    #region InitWeatherOnStart
    /// <summary>
    /// Uses SetDayNight's instant flag and sets IsDay without starting a temperature ease.
    /// </summary>
    private void SetDaytimeOnStart()
    {
        if (IsDayHour() == true)
        {
            OverlayNightCamera.Instance.SetDayNight(false, true);
            IsDay = true;
        }
        else if (IsDayHour() == false)
        {
            OverlayNightCamera.Instance.SetDayNight(true, true);
            IsDay = false;
        }
    }

    private void SetDayTempOnStart()
    {
        CurrentTemperature = TargetTemperature;
    }

    private void SetFogOnStart()
    {
        Fog.Instance.SetFogOnStart();
    }

    private void SetSnowOnStart()
    {
        Snow.Instance.SetSnowOnStart();
    }

    /// <summary>
    /// Snaps the wind to the serialized speed for the state, without easing, and sets the wind loop
    /// volume to match.
    /// </summary>
    private void SetWindOnStart()
    {
        switch (CurrentWeatherState)
        {
            case Weather.WeatherState.Sunny:
                targetWindSpeed = windSpeedSunny;
                break;
            case Weather.WeatherState.Snowy:
                targetWindSpeed = windSpeedSnowy;
                break;
            case Weather.WeatherState.SnowyFog:
                targetWindSpeed = windSpeedSnowyFog;
                break;
            case Weather.WeatherState.Storm:
                targetWindSpeed = windSpeedStorm;
                break;
        }
        windSpeed = targetWindSpeed;
        AudioManager.Instance.game_wind.volume = windSpeed;
    }

    /// <summary>
    /// Applies the same alpha formula as SetDarkSkyColorRoutine, at once.
    /// </summary>
    private void SetDarkSkyColorOnStart()
    {
        Color skyColor = Color.white;
        float alpha = Mathf.Lerp(0, 1, (float)GameManager.Day / (float)TimeSettings.GamelengthDays);
        skyColor.a = alpha;
        darkSkySprite.color = skyColor;
    }

    private void SetSunlightOnStart()
    {
        if (IsSunLight == true)
        {
            ApplicationEvents.OnSunnyWeather(true, true);
        }
        else
        {
            ApplicationEvents.OnSunnyWeather(false, true);
        }
    }
    #endregion

    #region Container Sprites
    private void ChangeSprite(int level)
    {
        containerImage.sprite = upgradeSprite[level];
    }
    #endregion

    public void OnPause(bool pause)
    {
    }

    /// <summary>
    /// The event reports a not-working flag, so it is inverted into GotPower.
    /// </summary>
    private void NotifyNoEnergy(bool notWorking)
    {
        GotPower = !notWorking;
    }

    /// <summary>
    /// Day runs from DayStartHour up to, but not including, NightStartHour.
    /// </summary>
    public bool IsDayHour()
    {
        if (GameManager.HourOfDay >= WeatherSettings.DayStartHour && GameManager.HourOfDay < WeatherSettings.NightStartHour)
        {
            return true;
        }
        return false;
    }
}
