using System;

/// <summary>
/// One forecast day: the weather of its three parts (morning, afternoon, evening), its day
/// temperature and the game minute it starts at. Saved with the weather station.
/// </summary>
[Serializable]
public class Weather {

    public enum WeatherState {
        Sunny,
        Snowy,
        SnowyFog,
        Storm
    }

    /// <summary>Nights are this many degrees colder than the day.</summary>
    const float NIGHT_COLDER_BY = 6f;

    public WeatherState[] type;
    public float Temperature;
    public float NightTemperature;
    public float StartTimeMinutes;
    public int StartTimeDay;

    /// <summary>For the save file reader.</summary>
    public Weather() {
    }

    public Weather(WeatherState[] type, float temperature, float startTimeMinutes) {
        this.type = type;
        Temperature = temperature;
        NightTemperature = temperature - NIGHT_COLDER_BY;
        StartTimeMinutes = startTimeMinutes;
        // A day is 1440 game minutes.
        StartTimeDay = (int)(startTimeMinutes / 1440f);
    }
}
