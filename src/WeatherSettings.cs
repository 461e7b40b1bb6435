using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weather constants: the hours of the day parts, first-day temperatures (degrees Celsius), the
/// deadly-cold threshold, the blend curve and the storm schedule.
/// </summary>
public static class WeatherSettings {

    /// <summary>Day is [DayStartHour, NightStartHour); the weather changes part at WeatherChangeHour.</summary>
    public static readonly int DayStartHour = 7;
    public static readonly int WeatherChangeHour = 14;
    public static readonly int NightStartHour = 21;

    public static readonly float FirstDayMinTemp = -12f;
    public static readonly float FirstDayMaxTemp = -8f;

    /// <summary>At or below this outside temperature the cold is deadly (icon and ColdOutside notification).</summary>
    public static readonly float WarningTemperature = -25f;

    /// <summary>Shape of the temperature blends, 0..1 over 0..1.</summary>
    public static readonly AnimationCurve TemperatureChangeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

    /// <summary>A storm every week, each a little colder, then a milder day after it.</summary>
    public static readonly List<Storm> StormList = new List<Storm> {
        new Storm(6, -34f, -30f, -18f),
        new Storm(13, -36f, -32f, -20f),
        new Storm(20, -38f, -34f, -22f),
        new Storm(27, -40f, -36f, -24f),
        new Storm(34, -40f, -36f, -24f),
        new Storm(41, -42f, -38f, -25f),
        new Storm(48, -42f, -38f, -25f),
        new Storm(55, -44f, -40f, -26f),
        new Storm(62, -44f, -40f, -26f),
        new Storm(69, -46f, -42f, -27f),
        new Storm(76, -46f, -42f, -27f),
        new Storm(83, -48f, -44f, -28f),
        new Storm(90, -48f, -44f, -28f),
        new Storm(97, -50f, -46f, -29f)
    };
}
