/*
 * Builds and extends one static list of daily Weather entries that all callers share. Each day
 * holds three weather states, a temperature and a start time in minutes. Create appends days after
 * whatever the list holds and resumes the storm list at the first storm not yet behind the list's
 * length. Each new day comes from the previous entry in one of three ways: a storm day plus the
 * day after it when a storm is due, a cold day at an interval set by difficulty, or a random drift
 * from yesterday's temperature.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeatherForecast
{
    private static List<Weather> m_forecast;

    public WeatherForecast()
    {
    }

    public static List<Weather> Forecast
    {
        get { return m_forecast; }
        set { m_forecast = value; }
    }

    /// <summary>
    /// On an empty list the Sunny first day counts toward days, so Create(10) yields ten entries,
    /// or eleven if the last slot starts a storm pair.
    /// </summary>
    public static void Create(int days)
    {
        int stormIndex = 0;
        if (Forecast == null)
        {
            Forecast = new List<Weather>();
        }
        // Days and storms continue after the last day already in the list.
        int end = Forecast.Count + days;
        // Skips storms whose StormDay is at or below the current length, so extending the list
        // does not replay them; e.g. with 10 days held, StormDay 8 is skipped and StormDay 12
        // comes next.
        while (stormIndex < WeatherSettings.StormList.Count && WeatherSettings.StormList[stormIndex].StormDay <= Forecast.Count)
        {
            stormIndex++;
        }

        Difficulty.Level difficulty = SaveManager.Instance.SaveData.gameData.difficulty;
        // Degrees taken off the first day, after-storm days and cold days: 0 on Easy, 1 on Medium,
        // 3 on Hard; other days inherit the offset through the drift from the previous day.
        int difficultyTemp = 0;

        switch (difficulty)
        {
            case Difficulty.Level.Easy:
                difficultyTemp = 0;
                break;
            case Difficulty.Level.Medium:
                difficultyTemp = 1;
                break;
            case Difficulty.Level.Hard:
                difficultyTemp = 3;
                break;
        }
        

        if (Forecast.Count == 0)
        {
            Forecast.Add(new Weather(GetWeatherStateArray(Weather.WeatherState.Sunny),
                                     Random.Range(WeatherSettings.FirstDayMinTemp, WeatherSettings.FirstDayMaxTemp) - difficultyTemp, 0));
        }

        // The loop starts after the last day and reads Forecast[i - 1], so it relies on the list
        // holding i entries when each day is added.
        for (int i = Forecast.Count; i < end; i++)
        {
            // A storm writes two entries: the storm day, with all three parts Storm, then a
            // random-weather day near the storm's DayAfterStormTemp, timed from the storm entry
            // just added at Forecast[i].
            if (IsStormTime(Forecast[i - 1], stormIndex))
            {
                Forecast.Add(new Weather(GetWeatherStateArray(Weather.WeatherState.Storm),
                                         GetStormTemp(stormIndex),
                                         GetAppearTime(Forecast[i - 1])));
                Forecast.Add(new Weather(GetWeatherStateArray(),
                                         GetAfterStormTemp(stormIndex) - difficultyTemp,
                                         GetAppearTime(Forecast[i])));
                // Together with the loop's own increment, this steps past both new entries, so
                // Forecast.Count equals i again at the next check.
                i++;
                stormIndex++;
            }
            else
            {
                if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Hard)
                {
                    // Every 25th index on Hard (20th on Medium, 15th on Easy) is a cold day that
                    // gets colder as the list grows; e.g. Hard at i = 50 subtracts 3 + 50/25 +
                    // 50/15 = 8 from the Random.Range base, and indices filled by a storm pair
                    // never become cold days.
                    if (i % 25 == 0)
                    {
                        Forecast.Add(new Weather(GetWeatherStateArray(), 
                                                 Random.Range(-25, -30) - difficultyTemp - i/25 - (Forecast.Count / 15),
                                                 GetAppearTime(Forecast[i - 1])));
                    }
                    else
                    {
                        Forecast.Add(new Weather(GetWeatherStateArray(),
                                                 GetDayTemp(Forecast[i - 1]),
                                                 GetAppearTime(Forecast[i - 1])));
                    }
                }
                else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Medium)
                {
                    if (i % 20 == 0)
                    {
                        Forecast.Add(new Weather(GetWeatherStateArray(),
                                                 Random.Range(-24, -28) - difficultyTemp - i/20 - (Forecast.Count / 20),
                                                 GetAppearTime(Forecast[i - 1])));
                    }
                    else
                    {
                        Forecast.Add(new Weather(GetWeatherStateArray(),
                                                 GetDayTemp(Forecast[i - 1]),
                                                 GetAppearTime(Forecast[i - 1])));
                    }
                }
                else if (SaveManager.Instance.SaveData.gameData.difficulty == Difficulty.Level.Easy)
                {
                    if (i % 15 == 0)
                    {
                        Forecast.Add(new Weather(GetWeatherStateArray(),
                                                 Random.Range(-23, -26) - difficultyTemp - i/15 - (Forecast.Count / 25),
                                                 GetAppearTime(Forecast[i - 1])));
                    }
                    else
                    {
                       
                        Forecast.Add(new Weather(GetWeatherStateArray(),
                                                 GetDayTemp(Forecast[i - 1]),
                                                 GetAppearTime(Forecast[i - 1])));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 1440 minutes is one day, so each entry starts exactly a day after the one before it.
    /// </summary>
    private static float GetAppearTime(Weather previousDay)
    {
        return previousDay.StartTimeMinutes + 1440f;
    }

    private static float GetPreviousDayTemp(Weather previousDay)
    {
        return previousDay.Temperature;
    }

    /// <summary>
    /// Draws from 4 below to 2 above yesterday, so temperatures drift down by about 1 per day on
    /// average; e.g. -10 gives a value from -14 to -8.
    /// </summary>
    private static float GetDayTemp(Weather previousDay)
    {
        return Random.Range(GetPreviousDayTemp(previousDay) - 4f, GetPreviousDayTemp(previousDay) + 2f);
    }

    private static float GetStormTemp(int stormIndex)
    {
        return Random.Range(WeatherSettings.StormList[stormIndex].StormMinTemp, WeatherSettings.StormList[stormIndex].StormMaxTemp);
    }

    private static float GetAfterStormTemp(int stormIndex)
    {
        float difference = Random.Range(-1f, 1f);
        return WeatherSettings.StormList[stormIndex].DayAfterStormTemp + difference;
    }

    /// <summary>
    /// Three states per day, one for each day part that WeatherStation.SetWeatherType indexes as 0,
    /// 1 and 2; with no argument each part is drawn separately, otherwise all three parts match.
    /// </summary>
    private static Weather.WeatherState[] GetWeatherStateArray(Weather.WeatherState? allDayWeather = null)
    {
        Weather.WeatherState[] statesArray = new Weather.WeatherState[3];
        for (int i = 0; i < 3; i++)
        {
            if (allDayWeather == null)
                statesArray[i] = GetWeatherType();
            else
                statesArray[i] = allDayWeather.Value;
        }
        return statesArray;
    }

    private static Weather.WeatherState[] GetWeatherStateArraySurvival(Weather.WeatherState? allDayWeather = null)
    {
        Weather.WeatherState[] statesArray = new Weather.WeatherState[3];
        for (int i = 0; i < 3; i++)
        {
            if (allDayWeather == null)
                statesArray[i] = GetWeatherTypeSurvival();
            else
                statesArray[i] = allDayWeather.Value;
        }
        return statesArray;
    }

    /// <summary>
    /// Redraws until the result is not Storm, so storms come only from the storm list; the cast
    /// relies on the enum values running from 0 without gaps.
    /// </summary>
    private static Weather.WeatherState GetWeatherType()
    {
        int randomType = 0;
        do
        {
            randomType = Random.Range(0, System.Enum.GetValues(typeof(Weather.WeatherState)).Length);
        } while (randomType == (int)Weather.WeatherState.Storm);
        return (Weather.WeatherState)randomType;
    }

    private static Weather.WeatherState GetWeatherTypeSurvival()
    {
        float randomType = Random.Range(0f, 1f);
        if (randomType > 0.5f)
            return Weather.WeatherState.SnowyFog;
        else
            return Weather.WeatherState.Snowy;
    }

    /// <summary>
    /// True when the next unused storm's StormDay is above previousDay.StartTimeDay + 1 and at most
    /// + 2; e.g. a previous StartTimeDay of 3 matches StormDay 5 but not 4 or 6, and an exhausted
    /// storm list never matches.
    /// </summary>
    private static bool IsStormTime(Weather previousDay, int stormIndex)
    {
        if (stormIndex < WeatherSettings.StormList.Count)
        {
            if (WeatherSettings.StormList[stormIndex].StormDay > previousDay.StartTimeDay + 1 &&
            WeatherSettings.StormList[stormIndex].StormDay <= previousDay.StartTimeDay + 2)
            {
                Debug.Log("is storm time!!");
            return true;
            }
        }
        return false;
    }
}
