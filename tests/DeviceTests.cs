/*
 * Checks how the shelter's devices break, get repaired, upgrade and use up resources by driving a
 * survival run through Host clicks and frame steps. Each test starts a new run from the menu, with
 * the tutorial already marked seen by the constructor. Most tests then turn on fast-forward. A
 * test either sets a device's IsBroken directly or reseeds Random and lets the game's own rolls
 * break it. It then waits on the game clock with Until and Clock, or on frame counts with Hours.
 * Act and SaveAndContinue are the shared popup and reload steps, and every test ends by asserting
 * the engine logged no errors.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static GameServicesManager;
using Object = UnityEngine.Object;

/// <summary>
/// The shelter's devices break and are repaired, upgraded and kept running. Breaks come
/// from BreakManager's dice, so most tests break a device directly as it does (one seeded run
/// rolls them); the rest goes through the example's scenes as a user would. Survival runs on Medium.
/// </summary>
public class DeviceTests : GameTest
{
    /// <summary>
    /// The game minute at which a new run's clock starts. The Clock targets below are offsets from
    /// it, so the checks land just after a known number of game minutes has passed.
    /// </summary>
    const float Start = TimeSettings.GameStartHour * 60f;

    /// <summary>
    /// Runs after GameTest's constructor, which has just marked every tutorial step unseen. Calling
    /// SkipTutorial here overrides that for every test in this class, so no tutorial page stops the
    /// clock.
    /// </summary>
    public DeviceTests()
    {
        SkipTutorial();
    }

    /// <summary>Holds once the game clock has reached that minute.</summary>
    static System.Func<bool> Clock(float minute) => () => GameManager.GameTime >= minute;
    /// <summary>
    /// Tests that wait many game minutes turn this on first so their Clock waits finish within
    /// Until's time limits. After a reload it has to be pressed again, as SaveAndContinue does.
    /// </summary>
    static void Fast() => Host.Click("GameUi/TopBar/FastForwardButton");
    /// <summary>
    /// The price label inside a device's popup. Tests read its text and colour after Act to see
    /// what the action would cost and whether it can be paid.
    /// </summary>
    static TextMeshProUGUI Cost(string device) => SceneKit.Find(device + "/Selector/Canvas/Buttons/actionCostMesh").GetComponent<TextMeshProUGUI>();

    /// <summary>Opens the device's popup (the camera zoomed in), shows the cost, presses the action.</summary>
    static void Act(string device)
    {
        Assert.True(Host.Click(device + "/Selector"));
        Assert.True(Host.Hover(device + "/Selector/Canvas/Buttons/Action", true));
        // Waits past the one second after which the hovered popup fills in its cost, so Cost reads
        // a settled value and the click lands on a ready button.
        Host.Wait(1.1f);
        Assert.True(Host.Click(device + "/Selector/Canvas/Buttons/Action"));
    }

    /// <summary>
    /// Saves through the top bar, returns to the main menu and continues the saved survival run.
    /// References taken before this belong to the unloaded scene, so callers look them up again, as
    /// the fridge test does.
    /// </summary>
    static void SaveAndContinue()
    {
        Assert.True(Host.Click("GameUi/TopBar/MenuButton"));
        Assert.True(Host.Click("GameUi/ExitGameView/SaveAndMenu"));
        // Gives the menu scene time to load before its Survival button is looked up.
        Host.Wait(2f);
        Assert.True(Host.Click("MenuUi/MainPanel/Survival"));
        Host.Wait(0.5f);
        Fast();
    }

    [Fact]
    public void FurnaceBurnsOneWoodAPeriodAndItsBreakLeavesTheShelterCold()
    {
        StartSurvival();
        Fast();
        var wood = GameManager.WoodContainer;
        // The furnace is lit from the start: the firestarter achievement is already unlocked and
        // its animator plays fire.
        Assert.True(Unlocked(AchievementsID.firestarter) && Plays("Furnace", "fire"));
        Until(Clock(Start + TimeSettings.MinutesOnOneWood + 1));
        Assert.Equal(10, wood.ResourcesCount); // Medium: one wood lasts 12% longer
        // The run starts with 10 wood. At MinutesOnOneWood plus one minute nothing has burned yet,
        // because Medium stretches each wood. Only after MinutesOnOneWood × 1.12 plus one minute
        // does the count drop to 9.
        Until(Clock(Start + TimeSettings.MinutesOnOneWood * 1.12f + 1));
        Assert.Equal(9, wood.ResourcesCount);

        // The wood container is the furnace's breakable part. Breaking it switches the furnace
        // animator to furnaceBroken within one frame.
        wood.IsBroken = true;
        Host.Frame();
        Assert.True(Plays("Furnace", "furnaceBroken"));
        // Passes a 120 second limit because 430 game minutes take longer than Until's default 60
        // seconds even at fast-forward.
        Until(Clock(GameManager.GameTime + 430), 120); // on day 1 the sections cool over ten hours
        Assert.True(GameManager.AvarageShelterHeat < 0.45f);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ShelterHeatSavedWithTheFurnaceEmptyComesBackWithTheWarning()
    {
        StartSurvival();
        Assert.True(Host.Click("GameUi/TopBar/MenuButton"));
        Assert.True(Host.Click("GameUi/ExitGameView/SaveAndMenu"));
        // Edits the save data in memory after the game has saved and left. The change reaches disk
        // only through the SaveGame call before Survival continues it.
        var save = SaveManager.Instance.SaveData.gameData;
        save.WoodContainer.resourcesCount = 0;
        System.Array.ForEach(save.Heater, h => h.heatLevelInSection = 0.287f);
        SaveManager.Instance.SaveGame();
        Assert.True(Host.Click("MenuUi/MainPanel/Survival"));
        Host.Wait(2f);
        // The upper bound is the saved level. The lower bound allows for cooling during the two
        // seconds after the load, with no wood left to burn.
        Assert.InRange(GameManager.AvarageShelterHeat, 0.2f, 0.287f);
        Assert.True(Shown("ColdShelterNotification/Canvas"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BrokenHeaterCoolsItsSectionUntilItsRepairEnds()
    {
        StartSurvival();
        Fast();
        // Sorting by name gives each heater a fixed index, so the same section is broken in every
        // run.
        var heaters = GameManager.Heaters.OrderBy(h => h.name).ToArray();
        heaters[1].IsBroken = true;
        Host.Wait(5f);
        Assert.True(heaters[1].HeatLevelInSection < 1f);
        // Only the broken heater's section cools; the other stays at full heat 1.
        Assert.Equal(1f, heaters[0].HeatLevelInSection);

        // Popups open only while the camera is zoomed in, which this container button does.
        Assert.True(Host.Click("GameUi/ContainerButtons/Wood")); // zooms in
        Act("Heater_1");
        // The run starts with 5 electro, so this repair has cost 3.
        Assert.Equal(2, GameManager.ElectroContainer.ResourcesCount);
        // A repair lasts RepairFactor game minutes per electro of its cost. The extra minute makes
        // sure the clock has passed its end.
        Until(Clock(GameManager.GameTime + TimeSettings.RepairFactor * heaters[1].repairElectroCost + 1));
        Assert.False(heaters[1].IsBroken);
        float cooled = heaters[1].HeatLevelInSection;
        Host.Wait(2f);
        // Once repaired, the section warms again from where it had cooled.
        Assert.True(heaters[1].HeatLevelInSection > cooled);
        Assert.True(Unlocked(AchievementsID.handyman));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FridgeSpoilsOnlyWhileBroken()
    {
        StartSurvival();
        Fast();
        Order("John", "Wait"); // the only food worker: now nothing adds food
        var fridge = GameManager.FoodContainer;
        // After one spoil interval the working fridge still holds all 10 food, because John no
        // longer adds any and nothing has spoiled.
        Until(Clock(Start + TimeSettings.SpoilOneFoodEveryMinute + 2));
        Assert.Equal(10, fridge.ResourcesCount);

        fridge.IsBroken = true;
        // Broken, the same interval spoils one food, taking the count from 10 to 9.
        Until(Clock(GameManager.GameTime + TimeSettings.SpoilOneFoodEveryMinute + 2));
        Assert.Equal(9, fridge.ResourcesCount);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LabWorkStopsAndPlantsHideWhileTheTerminalIsBroken()
    {
        StartSurvival();
        Fast();
        var john = Colonist("John");
        // Waits frame by frame until John has picked up his first food from the terminal, so the
        // later comparison starts from a non-zero amount.
        while (john.foodCount == 0)
        {
            Host.Frame(); // at the terminal, growing food
        }
        GameManager.LabTerminal.IsBroken = true;
        Host.Frame();
        float food = john.foodCount;
        Host.Wait(3f);
        // While the terminal is broken, three seconds pass without John's food count changing.
        Assert.Equal(food, john.foodCount);
        Assert.True(Plays("Plants", "hidePlants"));

        Assert.True(Host.Click("GameUi/ContainerButtons/Food"));
        Act("LabTerminal");
        Until(Clock(GameManager.GameTime + TimeSettings.RepairFactor * GameManager.LabTerminal.repairElectroCost + 2));
        Assert.False(GameManager.LabTerminal.IsBroken);
        Host.Wait(1f);
        // After the repair, John's food count grows again within a second.
        Assert.True(john.foodCount > food);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ScrapPaysAnUpgradeAndTooLittleRefusesARepair()
    {
        StartSurvival();
        Fast();
        var electro = GameManager.ElectroContainer;
        Assert.True(Host.Click("GameUi/ContainerButtons/Electro"));
        Act("ElectroContainer"); // upgrade: 5 of its own 5
        Assert.Equal(0, electro.ResourcesCount);

        // The upgrade left no electro, so this repair cannot be paid.
        GameManager.LabTerminal.IsBroken = true;
        Act("LabTerminal");
        // The popup shows the repair cost 4 in red, plays the wrong-button sound and does not
        // start repairing.
        Assert.Equal("4", Cost("LabTerminal").text);
        Assert.Equal(ColorSettings.ColorRed, Cost("LabTerminal").color);
        Assert.True(AudioManager.Instance.ui_buttonWrong.isPlaying);
        Assert.False(GameManager.LabTerminal.isRepairing);

        // An upgrade lasts UpgradeFactor game minutes per electro it cost, here 5. The extra 10
        // minutes make sure it has ended before the level is read.
        Until(Clock(Start + TimeSettings.UpgradeFactor * 5 + 10));
        Assert.Equal(1, electro.CurrentLevel);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PowerplantBreaksOnItsCooldownCutsPowerAndItsBatteryTakesOverUntilEmpty()
    {
        StartSurvival();
        Assert.Null(SceneKit.Find("Module_0")); // the ship's modules are the story's
        Fast();
        // Sends John to rest so he heals in a capsule, which needs power.
        Order("John", "Rest");
        Until(Clock(Start + 15));
        var john = Colonist("John");
        Assert.True(john.isHealing);

        // 3 × 1440 + 2 × 60 = 4440, day 3 at 02:00.
        GameManager.GameTime = 3 * 1440 + 2 * 60; // past Medium's longest cooldown, at night (no quake)
        // Reseeds Random so the rolls the game makes next are the same in every run.
        Random.InitState(1);
        Host.Wait(1.5f);
        var plant = GameManager.Powerplant;
        Assert.True(plant.IsBroken);
        Assert.Equal(0, GameManager.BatteryContainer.ResourcesCount); // survival: unlocked, empty
        Host.Wait(3f);
        // With the plant broken and no battery charge, the capsule stops healing and John walks
        // out.
        Assert.False(john.isHealing);
        Assert.True(john.transform.position.x < 15f); // out of the capsule, back to work
        // The plant's curtain drops below 1 while it is broken and rises above 1 after the repair.
        Assert.True(SceneKit.Find("Powerplant/Curtain").transform.localPosition.y < 1f);

        plant.RepairByEngeener(); // as its battery worker does
        Assert.True(Until(() => !plant.IsBroken, 20));
        Host.Wait(3f);
        Assert.True(SceneKit.Find("Powerplant/Curtain").transform.localPosition.y > 1f);

        var battery = GameManager.BatteryContainer;
        // Gives the battery 3 charge, then moves the clock past the plant's next cooldown so it
        // breaks again.
        battery.ResourcesCount = 3;
        GameManager.GameTime = plant.FixTime + 72 * 60; // past the next cooldown
        Assert.True(Until(() => plant.IsBroken, 3));
        Host.Frame();
        // Capsules, fridge and lab lights and the weather station all stay powered while the
        // battery drains.
        Assert.All(Powered(), Assert.True); // the battery takes over
        Host.Wait(0.4f);
        // After 0.4 seconds the battery is part way down from 3, neither full nor empty.
        Assert.InRange(battery.ResourcesCount, 0.1f, 2.6f);
        Assert.All(Powered(), Assert.True);
        Assert.True(Until(() => battery.ResourcesCount == 0, 3));
        // Once the battery reaches 0, every powered thing loses power.
        Assert.All(Powered(), Assert.False);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>Power as the capsules and weather station hold it and the fridge and lab terminal lights show it.</summary>
    static bool[] Powered() => Object.FindObjectsOfType<Capsule>().Select(c => c.gotPower)
        .Append(!Plays("Fridge/lightAnimator", "fridgeLightNoPower"))
        .Append(!Plays("LabTerminal/lightAnimator", "labTerminalLightNoPower"))
        .Append(GameManager.WeatherStation.GotPower).ToArray();

    [Fact]
    public void BrokenCapsuleLowersUntilItsRepairThenHealsAgain()
    {
        StartSurvival();
        Fast();
        Order("John", "Rest");
        Until(Clock(Start + 15));
        var john = Colonist("John");
        var capsule = SceneKit.Find("Capsule_0").GetComponent<Capsule>();
        Assert.True(john.isHealing);

        // A broken capsule sinks to the colonists' base height and stops healing. It is repaired
        // through its popup, which is open because Order already zoomed in on John.
        capsule.IsBroken = true;
        Host.Wait(2f);
        Assert.Equal(GamePlayerSettings.BasePlayerPosY, capsule.transform.position.y);
        Assert.False(john.isHealing);
        Act("Capsule_0");
        Until(Clock(GameManager.GameTime + TimeSettings.RepairFactor * capsule.repairElectroCost + 2));
        Host.Wait(2f);
        Assert.False(capsule.IsBroken);
        Assert.True(john.isHealing);
        // From 5 electro, the capsule's repair left 1, so it cost 4.
        Assert.Equal(1, GameManager.ElectroContainer.ResourcesCount);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void RepairFromThePopupIsPaidTimedAndKeptOverASave()
    {
        StartSurvival();
        var fridge = GameManager.FoodContainer;
        fridge.IsBroken = true;
        Assert.True(Host.Click("Fridge/Selector"));
        Assert.False(Shown("Fridge/Selector/Canvas")); // zoomed out: no popup

        Assert.True(Host.Click("GameUi/ContainerButtons/Wood"));
        Act("Fridge");
        // The fridge's repair costs 2, shown in white because it can be paid. Paying it leaves 3
        // of the starting 5 electro.
        Assert.Equal("2", Cost("Fridge").text);
        Assert.Equal(ColorSettings.ColorWhite, Cost("Fridge").color);
        Assert.True(fridge.isRepairing);
        Assert.Equal(3, GameManager.ElectroContainer.ResourcesCount);
        // The game minute the repair should end: 2 electro at RepairFactor minutes each.
        float end = GameManager.GameTime + TimeSettings.RepairFactor * 2;

        SaveAndContinue();
        fridge = GameManager.FoodContainer;
        // The repair in progress is kept over the save. The fridge is still broken and still
        // repairing after the reload.
        Assert.True(fridge.isRepairing && fridge.IsBroken);
        // A minute before the end it is still broken, and a minute after it is repaired. The extra
        // frame lets the finished repair take effect.
        Until(Clock(end - 1));
        Assert.True(fridge.IsBroken);
        Until(Clock(end + 1));
        Host.Frame();
        Assert.False(fridge.IsBroken);
        Assert.True(Unlocked(AchievementsID.handyman));
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Moves the clock on an hour a second (at fast-forward BreakManager checks the hour each
    /// second and rolls once per change) until done holds, checked every frame, or hours pass.
    /// </summary>
    static bool Hours(System.Func<bool> done, int hours)
    {
        // Caps the loop at 30 frames per hour, moving the clock on 60 minutes on the first frame
        // of each 30. For example, hours 23 gives at most 690 frames and 23 jumps, stopping early
        // once done holds.
        for (int f = 0; f < hours * 30 && !done(); f++)
        {
            if (f % 30 == 0)
            {
                GameManager.GameTime += 60;
            }
            Host.Frame();
        }
        // Returns done's state after the loop, so a run that used up all its hours reports false.
        return done();
    }

    [Fact]
    public void HourlyRollsBreakUpToFiveAndDaytimeQuakesShakeAndRollDoubled()
    {
        Random.InitState(111); // a seeded run; its quake's roll breaks only at doubled odds
        StartSurvival();
        Fast();
        var plant = GameManager.Powerplant; // breaks on its own cooldown, not by the roll
        // Every breakable object but the plant, so Broken counts only breaks that come from the
        // rolls.
        var devices = InterfaceHelper.FindObjects<IDamageable>(false).Where(d => d != (IDamageable)plant).ToList();
        int Broken() => devices.Count(d => d.IsBroken);
        var camera = Camera.main.transform;
        Vector3 rest = camera.localPosition;
        // 1440 + 60 = 1500, one o'clock on day 1. A break within 23 hours therefore still falls on
        // day 1.
        GameManager.GameTime = 1440 + 60; // day 1, 01:00
        Assert.True(Hours(() => Broken() > 0, 23));
        Assert.Equal(1, GameManager.Day);

        // With the seed above, a quake comes within 48 more hours, on day 2 or later and during
        // the day. On the next frame the camera has left its resting position.
        Assert.True(Hours(() => GameCamera.Instance.IsQuake, 48));
        Assert.True(GameManager.Day >= 2 && GameManager.WeatherStation.IsDayHour());
        Host.Frame();
        Assert.NotEqual(rest, camera.localPosition);
        // Keeps the count from the last frame of the quake so the break rolled at its end can be
        // told apart.
        int before;
        do
        {
            before = Broken();
            Host.Frame();
        } while (GameCamera.Instance.IsQuake);
        Assert.Equal(before + 1, Broken()); // the roll at the quake's end

        // Breaks reach 5 within 80 hours, and another 40 hours of rolls add none, so the rolls
        // never break more than five devices.
        Assert.True(Hours(() => Broken() >= 5, 80));
        Hours(() => Broken() > 5, 40);
        Assert.Equal(5, Broken());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void GlitchedColonistByTheLabPushesItToBreak()
    {
        StartSurvival();
        Fast();
        Host.Wait(1f);
        var john = Colonist("John"); // at the lab terminal
        var lab = GameManager.LabTerminal;
        // Sets the lab halfway so its decay can be measured without it breaking.
        lab.SymmetryLevel = 0.5f;
        var at = john.transform.position;
        for (int i = 0; i < 3; i++) // each exit and return: the lab decays once all the same
        {
            john.transform.position = at + new Vector3(10, 0, 0);
            Host.Frame();
            john.transform.position = at;
            Host.Frame();
        }
        float before = lab.SymmetryLevel;
        Host.Wait(2f);
        // Over 2 seconds the lab loses 0.001 × 2 × FastForwardSpeed, within ten percent, even
        // after three exits and returns. John's presence counts once, not once per entry.
        Assert.InRange(before - lab.SymmetryLevel, 0.001f * 2 * GameManager.FastForwardSpeed * 0.9f, 0.001f * 2 * GameManager.FastForwardSpeed * 1.1f);
        john.RestLevel = 0.4f; // feeling bad holds his symmetry at 1
        john.SymmetryLevel = 1f;
        Host.Wait(0.5f);
        var sprite = SceneKit.Find("LabTerminal/GlitchArea/glitchSprite0").GetComponent<SpriteRenderer>();
        Assert.NotNull(sprite.material); // the glitch plays
        var area = SceneKit.Find("LabTerminal/GlitchArea"); // disabled with John inside, it works again
        area.SetActive(false);
        Host.Frame();
        Assert.Null(sprite.material); // and leaves no glitch on
        area.SetActive(true);
        // Close to 1, the lab breaks within 10 seconds of the glitched colonist's push.
        lab.SymmetryLevel = 0.995f;
        Host.Wait(10f);
        Assert.True(lab.IsBroken);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TreesAndWasteHeapsKeepTheirStockOverASave()
    {
        StartSurvival();
        Fast();
        // After 150 game minutes of gathering, at least one tree or heap has dropped below 30.
        Until(Clock(Start + 150));
        var before = Stocks();
        Assert.Contains(before, s => s < 30);
        SaveAndContinue();
        // The same stocks in the same order come back after the save and reload.
        Assert.Equal(before, Stocks());
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Trees first, then waste heaps, each sorted by name. The reloaded scene's new objects then
    /// compare element by element with the old array.
    /// </summary>
    static int[] Stocks() =>
        Object.FindObjectsOfType<Tree>().OrderBy(t => t.name).Select(t => t.ResourcesCount)
            .Concat(Object.FindObjectsOfType<Wastes>().OrderBy(w => w.name).Select(w => w.ResourcesCount)).ToArray();
}
