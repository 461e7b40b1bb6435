/// <summary>
/// Time constants. The clock counts game minutes: at normal speed one real second is one game
/// minute (GameManager.Update), 60 minutes an hour, 1440 a day. "Speed" values are the rate at which
/// a routine's timer runs toward LerpDuration, per game minute.
/// </summary>
public static class TimeSettings {

    /// <summary>GameManager.GameSpeed while running (0 is paused).</summary>
    public const float NormalGameSpeed = 1f;
    /// <summary>GameManager.FastForwardSpeed while fast-forwarding.</summary>
    public const float FastGameSpeed = 4f;

    /// <summary>Hour of day 0 at which a new game starts.</summary>
    public const int GameStartHour = 8;
    /// <summary>Length of the story in days; the sky darkens over it.</summary>
    public const int GamelengthDays = 30;

    /// <summary>Generic length of a blend or work cycle: at a speed of 1 it takes an hour.</summary>
    public const float LerpDuration = 60f;

    public const float ChangeDayNightSpeed = 2f;
    public const float ChangeSectionTemperatureSpeed = 1f;
    public const float ChangeWeatherConditionSpeed = 1f;
    public const float ChangeWeatherTemperatureSpeed = 0.5f;
    /// <summary>Monolith rise and cover slide (scaled by GameSpeed only): 20 seconds.</summary>
    public const float MonolithRiseSpeed = 3f;
    /// <summary>Container level markers, in local units per game minute.</summary>
    public const float ResourcesLevelAdjustSpeed = 1f;

    /// <summary>Game minutes one wood burns.</summary>
    public const float MinutesOnOneWood = 30f;
    /// <summary>A broken or unpowered fridge loses one food every this many game minutes.</summary>
    public const float SpoilOneFoodEveryMinute = 60f;
    /// <summary>Game minutes of repair per electro of repair cost.</summary>
    public const float RepairFactor = 10f;
    /// <summary>Game minutes of upgrade per electro of upgrade cost.</summary>
    public const float UpgradeFactor = 20f;
    /// <summary>Game minutes after a repair during which an object is not broken again.</summary>
    public const float BreakCooldownMinutes = 240f;
}
