/*
 * Reaches late story moments by saving from a fresh Medium story, rewriting the save's game time,
 * and continuing it. Reload does this rewrite and fills in a long forecast and a just-repaired
 * power plant, and its edit callback can change more of the save first. Most tests load to two
 * game minutes before an event's hour and then wait a few real seconds for it. Checks read scene
 * objects through SceneKit's Find and Shown, sprite alpha, notifications, dialog sentences,
 * preferences and achievements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneKit;
using W = Weather.WeatherState;
using Ach = GameServicesManager.AchievementsID;
using Object = UnityEngine.Object;

/// <summary>
/// Weather, forecast, station and radio popups, story, dialogs, tutorial, notifications.
/// Late story times come from a save written by the game's SaveManager from the menu, then continued.
/// </summary>
public class StoryTests : GameTest
{
    /// <summary>
    /// A game time in minutes. For example, At(2, 14) = 2 × 1440 + 14 × 60 = 3720.
    /// </summary>
    static float At(int day, int hour) => day * 1440f + hour * 60f;

    /// <summary>Saves and goes to the menu, sets the save to game time t (and edits it), continues it.</summary>
    static void Reload(float t, Action<SaveData> edit = null)
    {
        Click("GameUi/TopBar/MenuButton");
        Click("GameUi/ExitGameView/SaveAndMenu");
        // Edits the menu-side SaveData in memory. The changes reach disk only through SaveGame
        // below.
        var save = SaveManager.Instance.SaveData;
        save.gameData.gameTime = t;
        // Moved on in time, the save needs forecast days up to then (the game tops up a few days
        // ahead) and its power plant fixed then (else it breaks a day or two after its last fix).
        if (save.gameData.WeatherStation.forecast.Count <= t / 1440f + 1) save.gameData.WeatherStation.forecast = Days(-10, W.Snowy);
        save.gameData.Powerplant.repairEndTime = t;
        // Applied after the defaults above, so an edit can still replace the forecast or the power
        // plant's state.
        edit?.Invoke(save);
        SaveManager.Instance.SaveGame();
        Click("MenuUi/MainPanel/Story");
    }

    /// <summary>
    /// Starts a new Medium story so a story save exists, then reloads it at t.
    /// </summary>
    static void LoadStory(float t, Action<SaveData> edit = null)
    {
        StartStory();
        Reload(t, edit);
    }

    /// <summary>Forty days of these three parts (or one all day), each a degree colder than the last.</summary>
    static List<Weather> Days(float temp, params W[] parts) =>
        Enumerable.Range(0, 40).Select(i => new Weather(parts.Length == 3 ? (W[])parts.Clone() : new[] { parts[0], parts[0], parts[0] }, temp - i, i * 1440f)).ToList();

    /// <summary>
    /// The sprite's alpha, used for the night, fog and light fades.
    /// </summary>
    static float Alpha(string path) => Find(path).GetComponent<SpriteRenderer>().color.a;
    static List<NotificationManager.Type> Notes => Object.FindObjectOfType<NotificationManager>().activeNotifications;
    static bool Quake => GameCamera.Instance.IsQuake;
    const string Night = "CameraRig/Main Camera/NightOverlay", Fast = "GameUi/TopBar/FastForwardButton", Tut = "GameUi/TutorialPopup";

    [Fact]
    public void DayPartsTakeTheirWeatherFromTheForecast()
    {
        SkipTutorial();
        // At two minutes before 14:00 on day 2, the Sunny part is current. A few seconds later the
        // SnowyFog part starts, bringing snow and fog with wind.
        LoadStory(At(2, 14) - 2, s => s.gameData.WeatherStation.forecast = Days(-10, W.Sunny, W.SnowyFog, W.Storm));
        var station = GameManager.WeatherStation;
        Assert.Equal(W.Sunny, station.CurrentWeatherState);
        Assert.False(Shown("Snow/Snow"));
        Host.Wait(3);
        Assert.Equal(W.SnowyFog, station.CurrentWeatherState);
        Assert.True(Shown("Snow/Snow"));
        Assert.False(Shown("Snow/StormSnow"));
        Host.Wait(2);
        Assert.True(Alpha("Fog/Layer_0") > 0 && station.windSpeed > 0.3f);

        // At 20:00 the third part, Storm, replaces the falling snow with storm snow.
        Reload(At(2, 20) - 2);
        Host.Wait(3);
        Assert.Equal(W.Storm, GameManager.WeatherStation.CurrentWeatherState);
        Assert.True(Shown("Snow/StormSnow"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void NightFallsAtItsHourAndTheColdWarnsOutsideAndInTheShelter()
    {
        SkipTutorial();
        LoadStory(At(2, 21) - 2, s =>
        {
            // The forecast starts at -20 and gets a degree colder each day, so day 2 is -22.
            s.gameData.WeatherStation.forecast = Days(-20, W.Snowy);
            Array.ForEach(s.gameData.Heater, h => h.heatLevelInSection = 0);
        });
        var station = GameManager.WeatherStation;
        Assert.Equal(-22f, station.CurrentTemperature);
        // On day 2 the dark sky's alpha is 2 / GamelengthDays.
        Assert.Equal(2f / TimeSettings.GamelengthDays, Alpha("WeatherStation/darkSkySprite"), 3);
        Assert.Equal(0f, Alpha(Night));
        // Before night the station light is transparent white. After 21:00 the night overlay and
        // the light fade in, and the unheated shelter raises its warning.
        Assert.Equal(new Color(1, 1, 1, 0), Find("WeatherStationLight").GetComponent<SpriteRenderer>().color);
        Host.Wait(3);
        Assert.False(station.IsDay);
        Assert.True(Alpha(Night) > 0 && Alpha("WeatherStationLight") > 0);
        Assert.True(Shown("ColdShelterNotification/Canvas"));
        Assert.Contains(NotificationManager.Type.ColdShelter, Notes);

        // Medium nights are 1.25 times the forecast's night: (-22 - 6) * 1.25 = -35, past the warning at -25.
        Click(Fast);
        // Waits up to 40 seconds for the night to cool to the warning temperature.
        Assert.True(Until(() => station.CurrentTemperature <= WeatherSettings.WarningTemperature, 40));
        Host.Wait(0.3f);
        Assert.Contains(NotificationManager.Type.ColdOutside, Notes);
        Assert.True(AudioManager.Instance.game_notificationON.isPlaying);
        Click("GameUi/ContainerButtons/Battery"); // zoomed in, the shelter warning hides
        Host.Wait(0.6f);
        Assert.False(Shown("ColdShelterNotification/Canvas"));

        // Two minutes before 07:00 on day 3, the night overlay is at 0.6. Once day begins it
        // starts fading.
        Reload(At(3, 7) - 2);
        Assert.Equal(0.6f, Alpha(Night), 3);
        Host.Wait(3);
        Assert.True(GameManager.WeatherStation.IsDay);
        Assert.True(Alpha(Night) < 0.6f);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ForecastIsBuiltByDifficultyWithItsStormsToppedUpAndSaved()
    {
        SkipTutorial();
        StartStory("Hard");
        var days = WeatherForecast.Forecast;
        var storm = WeatherSettings.StormList[0];
        // On Hard the forecast starts with 10 days. Day 0 is sunny all day at -15 to -11.
        Assert.Equal(10, days.Count);
        Assert.InRange(days[0].Temperature, -15f, -11f);
        Assert.Equal(W.Sunny, days[0].type.Distinct().Single());
        // StormDay counts from 1, so the storm's day sits at index StormDay - 1 and the day after
        // at StormDay.
        Assert.Equal(W.Storm, days[storm.StormDay - 1].type.Distinct().Single());
        Assert.InRange(days[storm.StormDay - 1].Temperature, storm.StormMinTemp, storm.StormMaxTemp);
        Assert.InRange(days[storm.StormDay].Temperature, storm.DayAfterStormTemp - 4, storm.DayAfterStormTemp - 2);
        Assert.Single(days, d => d.type.Contains(W.Storm));
        var temps = days.Select(d => d.Temperature).ToList();

        // Day 7.5 plus one is 8.5, below the 10 days held, so Reload keeps the game's forecast.
        // The first ten temperatures must come back unchanged, with the list topped up past day
        // 12.
        Reload(At(7, 12));
        Assert.Equal(temps, WeatherForecast.Forecast.Take(10).Select(d => d.Temperature));
        Assert.True(WeatherForecast.Forecast.Count > 7 + 5);
        // Each day's StartTimeDay equals its index.
        Assert.Equal(Enumerable.Range(0, WeatherForecast.Forecast.Count), WeatherForecast.Forecast.Select(d => d.StartTimeDay));
        Assert.Equal(W.Storm, WeatherForecast.Forecast[WeatherSettings.StormList[1].StormDay - 1].type[0]);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void StationPopupShowsTheNextDaysAndIsRepairedAndUpgradedForScrap()
    {
        SkipTutorial();
        LoadStory(At(2, 9), s =>
        {
            // A broken level-2 station with a snowy forecast and 20 electro to pay for both the
            // repair and the upgrade.
            s.gameData.WeatherStation = new WeatherStationData { currentLevel = 2, isBroken = true, forecast = Days(-10, W.Snowy) };
            s.gameData.ElectroContainer.resourcesCount = 20;
        });
        var station = GameManager.WeatherStation;
        var electro = GameManager.ElectroContainer;
        // Zooms in so the radio and station popups can open.
        Click("GameUi/ContainerButtons/Battery");

        // The radio only shows.
        Click("Radio/Selector");
        Assert.True(Shown("Radio/Selector/Canvas"));
        Assert.False(Shown("Radio/Selector/Canvas/buttonSection"));
        Assert.True(Host.Hover("Radio/Selector", false));
        Assert.False(Shown("Radio/Selector/Canvas"));

        const string popup = "WeatherStation/Selector/Canvas";
        Click("WeatherStation/Selector");
        // A broken station shows "--" for tomorrow, and level 2 shows no third day.
        Assert.Contains("--", Text(popup + "/Days/Day 1/Temperature"));
        Assert.False(Shown(popup + "/Days/Day 3"));
        int count = electro.ResourcesCount;
        Click(popup + "/Buttons/Action");
        // The repair charges the level-2 entry of the station's repair costs.
        Assert.Equal(count - station.repairElectroCost[2], electro.ResourcesCount);
        Click(Fast);
        Assert.True(Until(() => !station.IsBroken, 15));
        Assert.True(Unlocked(Ach.handyman));
        Host.Wait(0.2f);
        Assert.Contains("-13", Text(popup + "/Days/Day 1/Temperature"));

        count = electro.ResourcesCount;
        Click(popup + "/Buttons/Action");
        Click(popup + "/Buttons/Action"); // refused while upgrading
        Assert.Equal(count - station.nextUpgradeElectroCost[2], electro.ResourcesCount);
        // At level 3 the popup shows a fourth day.
        Assert.True(Until(() => station.CurrentLevel == 3, 80));
        Assert.True(Unlocked(Ach.weatherForecast));
        Host.Wait(0.2f);
        Assert.True(Shown(popup + "/Days/Day 4"));
        Host.Wait(1f); // the refreshed popup's cost comes after a second: none at the top level
        Assert.DoesNotMatch("WeatherStation/.*actionCostMesh", Host.Screen());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void MarkEntersAtHisTimeWalksToWorkAndUnlocksTheBattery()
    {
        SkipTutorial();
        // Two minutes before 10:00 on day 1, Mark is hidden and the battery locked. Three seconds
        // later he is in, the battery is unlocked and he is walking to it.
        LoadStory(At(1, 10) - 2);
        var mark = Colonist("Mark");
        Assert.False(mark.gameObject.activeSelf);
        Assert.False(GameManager.BatteryContainer.IsUnlocked);
        Host.Wait(3);
        Assert.True(mark.gameObject.activeSelf);
        Assert.True(GameManager.BatteryContainer.IsUnlocked);
        Assert.Equal(Player.Action.WorkBattery, mark.CurrentAction);
        float x = mark.transform.position.x;
        Host.Wait(2);
        Assert.NotEqual(x, mark.transform.position.x);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void MonolithRisesInStepsWithAQuakeThenItsScannerLightShines()
    {
        SkipTutorial();
        // Two minutes before 03:00 on day 5, a quake comes within 3 seconds with its sound.
        LoadStory(At(5, 3) - 2);
        Func<float> rock = () => Find("Monolith/Rock").transform.localPosition.y;
        var station = Find("WeatherStation").transform;
        float ground = station.localPosition.y;
        Assert.False(Shown("RedMonitors/Monitor_0"));
        Assert.True(Until(() => Quake, 3));
        Assert.True(AudioManager.Instance.game_hoshin[0].isPlaying);
        Assert.True(Until(() => !Quake, 25));
        Assert.InRange(rock(), -4.6f, -4.4f); // a quarter of the way up from -6 to 0
        // The quake also lifts the weather station by 0.7 to 0.8.
        Assert.InRange(station.localPosition.y - ground, 0.7f, 0.8f);

        Reload(At(22, 3) - 2);
        // The rock's height is kept over the reload to day 22.
        Assert.InRange(rock(), -4.6f, -4.4f);
        Assert.False(Shown("RedMonitors/Monitor_0"));
        Assert.True(Until(() => Quake, 3));
        Assert.True(Shown("RedMonitors/Monitor_0")); // on from MonolithRise4
        Assert.True(AudioManager.Instance.game_monolith3.isPlaying);
        Assert.True(Until(() => !Quake, 25));
        // The day-22 quake brings the rock up to just under 0.
        Assert.InRange(rock(), -0.1f, 0f);

        // By day 26 the scanner light switches on. Pausing sets its animator speed to 0, and
        // unpausing sets it back to 1.
        Reload(At(26, 3) - 2);
        Assert.True(Shown("RedMonitors/Monitor_0"));
        var scanner = Find("Monolith/ScannerLight");
        Assert.False(scanner.activeSelf);
        Host.Wait(3);
        Assert.True(scanner.activeSelf);
        Click("GameUi/TopBar/PauseButton");
        Assert.Equal(0f, scanner.GetComponent<Animator>().speed);
        Click("GameUi/TopBar/PauseButton");
        Assert.Equal(1f, scanner.GetComponent<Animator>().speed);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void StoryGlitchesPlayByDayRangeWhereTheCameraLooks()
    {
        SkipTutorial();
        LoadStory(At(7, 12));
        Click(Fast);
        int[] seen = null;
        // Records the indices of every glitch shown this frame in seen and reports whether there
        // were any.
        Func<bool> played = () => (seen = Enumerable.Range(0, 10).Where(i => Shown("StoryGlitchManager/StoryGlitch_" + i + "/Glitch")).ToArray()).Length > 0;
        Assert.False(Until(played, 30)); // the view at x 0 holds none of the first five (x -70 to -14)
        Click("GameUi/ContainerButtons/Wood"); // to x -19.5, then zoomed out: x -32 to -7
        // Zooms the camera out so the wider range of glitches comes into view.
        Host.Pinch(0.5f);
        Assert.True(Until(played, 100));
        Assert.All(seen, i => Assert.InRange(i, 3, 4)); // days 7 to 13: the first five only, in view
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CrewLinesComeAtEightAndTwentyAndStoryEventsHaveTheirLines()
    {
        SkipTutorial();
        LoadStory(At(1, 8) - 2);
        var dialog = DialogManager.Instance;
        // At 08:00 the first crew line comes within 3 seconds, and exactly one colonist has moved
        // to dialog index 1.
        Assert.True(Until(() => dialog.sentence.Count > 0, 3));
        Assert.Matches(@"^Story_\w+/dialog_1$", dialog.sentence[0]);
        Assert.Single(Object.FindObjectsOfType<Player>(), p => p.DialogIndex == 1);
        Click(Fast);
        // Mark's entrance line at 10:00 unlocks engineerIsIn.
        Assert.True(Until(() => dialog.sentence.Contains("Events/markEnter"), 40));
        Assert.True(Unlocked(Ach.engineerIsIn));

        // At 20:00 on day 3 a crew line comes first, then the ai_1 event with firstContact.
        Reload(At(3, 20) - 2);
        dialog = DialogManager.Instance;
        Assert.True(Until(() => dialog.sentence.Count > 0, 3));
        Assert.Matches(@"^Story_\w+/dialog_", dialog.sentence[0]);
        Click(Fast);
        Assert.True(Until(() => dialog.sentence.Contains("Events/ai_1"), 40));
        Assert.True(Unlocked(Ach.firstContact));

        // At 10:00 on day 21 Richard enters with his line and achievement.
        Reload(At(21, 10) - 2);
        Assert.True(Until(() => DialogManager.Instance.sentence.Contains("Events/richardEnter"), 3));
        Assert.True(Unlocked(Ach.unexpectedVisit));
        Assert.True(Colonist("Richard").gameObject.activeSelf);

        // Untranslated (empty) fifth lines are skipped for each in turn; all lines said, none speaks.
        Reload(At(1, 8) - 2, s => { foreach (var p in s.players.Values) p.dialogIndex = 4; });
        // Runs after the reload, so the loaded dialog lists lose their fifth line. Every colonist
        // then steps past it to index 5 without speaking.
        foreach (var lines in DialogManager.Instance.DialogsDict.Values) lines[4] = "";
        Assert.False(Until(() => DialogManager.Instance.sentence.Count > 0, 3));
        Assert.All(Object.FindObjectsOfType<Player>(), p => Assert.Equal(5, p.DialogIndex));
        Reload(At(23, 8) - 2, s => { foreach (var p in s.players.Values) p.dialogIndex = 15; });
        Assert.False(Until(() => DialogManager.Instance.sentence.Count > 0, 3));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TutorialStepsShowOncePauseAndCloseWithTheirButton()
    {
        // Clears the tutorial's seen steps so the first step can appear.
        TutorialManager.ResetTutorial();
        StartStory();
        Assert.True(Until(() => Find(Tut).activeSelf, 35));
        Assert.True(Shown(Tut + "/Scroll/Navigation"));
        // An open tutorial page stops the game, and closing it restores speed 1 and stores tutNav
        // as 1.
        Assert.Equal(0f, GameManager.GameSpeed);
        Click(Tut + "/Close");
        Assert.False(Find(Tut).activeSelf);
        Assert.Equal(1f, GameManager.GameSpeed);
        Assert.Equal(1, PlayerPrefs.GetInt("tutNav", 0));

        // An event step, first of its session: a broken station.
        SkipTutorial();
        TutorialManager.LearnObjectBroken = false;
        // The broken station in the reloaded save brings the ObjectBroken step within a second.
        Reload(At(2, 9), s => s.gameData.WeatherStation.isBroken = true);
        Assert.True(Until(() => Find(Tut).activeSelf, 1));
        Assert.True(Shown(Tut + "/Scroll/ObjectBroken"));
        Assert.Equal(0f, GameManager.GameSpeed);
        Click(Tut + "/Close");
        Assert.False(Find(Tut).activeSelf);
        Assert.Equal(1f, GameManager.GameSpeed);

        Reload(At(2, 10));
        // Reloading again within the same session does not bring the step back.
        Assert.False(Until(() => Find(Tut).activeSelf, 1));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TutorialArrowsTurnTheStepsPagesAndPagesSeenStaySeenAfterTheGameQuits()
    {
        // No SkipTutorial here, so the navigation step opens by itself.
        StartSurvival();
        Assert.True(Until(() => Find(Tut).activeSelf, 35));
        // The right arrow shows the second navigation page in place of the first, and the left
        // arrow brings it back.
        Click(Tut + "/Right");
        Assert.Contains("Tutorial/tutorial_navigation2", Host.Screen());
        Assert.DoesNotContain("Tutorial/tutorial_navigation1", Host.Screen());
        Click(Tut + "/Left");
        Assert.Contains("Tutorial/tutorial_navigation1", Host.Screen());
        Click(Tut + "/Close");
        Click("GameUi/TopBar/MenuButton");
        Click("GameUi/ExitGameView/BackToMenu");
        Click("MenuUi/MainPanel/Exit");
        Assert.Empty(EngineHost.Errors);
        EngineHost.Reset(); // the next start reads the preferences from disk
        Assert.Equal(1, PlayerPrefs.GetInt("tutNav", 0));
    }

    [Fact]
    public void SurvivalShowsTheDayBannerWithItsGongAndDropsTheStoryOnlyObjects()
    {
        SkipTutorial();
        StartSurvival();
        Assert.True(Shown("GameUi/SurvivalNotification/Banner"));
        // The banner names day 1 with the gong. The story hint is absent and the far background
        // uses the survival sprite.
        Assert.Equal("Cutscenes/oneDay 1", Text("GameUi/SurvivalNotification/Banner/Day"));
        Assert.True(AudioManager.Instance.game_survivalGong.isPlaying);
        Assert.Null(Find("GameUi/StoryHint"));
        Assert.Equal("survivalSprite", Find("Background/Far").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Shown("RedMonitors/Monitor_0"));
        // The banner hides after about four seconds. It shows again for day 2 once the clock
        // crosses midnight.
        Host.Wait(4.1f);
        Assert.False(Shown("GameUi/SurvivalNotification/Banner"));
        GameManager.GameTime = 1440 - 1; // a minute before the next day
        Host.Wait(5);
        Assert.True(Shown("GameUi/SurvivalNotification/Banner"));
        Assert.Equal("Cutscenes/oneDay 2", Text("GameUi/SurvivalNotification/Banner/Day"));
        Assert.Empty(EngineHost.Errors);
    }
}
