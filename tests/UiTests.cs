/*
 * Drives the game's UI end to end, as a player would, through the helpers inherited from GameTest
 * (Click, Text, Shown, Until) and the Host and SceneKit driver. Each test starts or loads a scene,
 * then clicks, hovers, drags, pinches or feeds gamepad input, waits, and checks labels,
 * visibility, game speed or camera position. The tests share the game's static state (GameManager,
 * the IAPManager, AdsManager and SaveManager singletons, the ApplicationEvents events) and set it
 * directly to reach a case. Each test ends by asserting that EngineHost.Errors stayed empty. The
 * two gamepad tests restore pointer input in a finally block.
 */
using System;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// HUD, menus, popups and controls, each through the example's scenes as a user would.
/// </summary>
public class UiTests : GameTest
{
    /// <summary>
    /// Each prefix ends with a slash, so Bar + "Wood" yields "GameUi/TopBar/Wood".
    /// </summary>
    const string Bar = "GameUi/TopBar/", Menu = "GameUi/ExitGameView/", Buy = "GameUi/BuyResourcesPopup/";

    /// <summary>
    /// GetComponent returns null when the object has no Button, so this throws on such a path
    /// instead of returning false.
    /// </summary>
    static bool Enabled(string path) => SceneKit.Find(path).GetComponent<Button>().interactable;
    /// <summary>
    /// Reads the camera's rigidbody position, so it reflects moves made through physics.
    /// </summary>
    static float CameraX => GameCamera.Instance.rb.position.x;
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// The tutorial is skipped before survival starts, and the half-second wait lets the scene run
    /// before anything is asserted.
    /// </summary>
    static void StartRun()
    {
        SkipTutorial();
        StartSurvival();
        Host.Wait(0.5f);
    }

    [Fact]
    public void HudShowsStocksBatteryWeatherClockAndPausesAndFastForwards()
    {
        StartRun();
        var wood = GameManager.WoodContainer;
        var electro = GameManager.ElectroContainer;
        // The label is the count, a slash and the bold capacity: 12 of 50 gives "12/<b>50</b>".
        Assert.Equal(wood.ResourcesCount + "/<b>" + wood.MaxCapacityOnCurrentLevel + "</b>", Text(Bar + "Wood"));
        // The warning shows exactly when the charge is at or below a quarter of capacity: with
        // capacity 100 it shows at 25 and is hidden at 26.
        Assert.Equal(electro.ResourcesCount <= electro.MaxCapacityOnCurrentLevel / 4, Shown(Bar + "ElectroWarning"));
        Assert.Equal(GameManager.HourOfDay + ":00", Text(Bar + "Hour"));
        // The run has just started, so it is still day 1.
        Assert.Equal("1", Text(Bar + "Day"));
        // The int cast drops the fraction toward zero, so -3.7 degrees shows as -3.
        Assert.Equal("<b>" + (int)GameManager.WeatherStation.CurrentTemperature + "</b><sup>O</sup>", Text(Bar + "Temperature"));

        GameManager.BatteryContainer.ResourcesCount = 61; // a unit a game minute: an hour and a minute
        GameManager.Powerplant.IsBroken = true; // breakdowns: the survival run's battery takes over
        GameManager.WeatherStation.IsBroken = true;
        Host.Wait(0.2f);
        // 61 units at one a minute is one whole hour. After the 3-second wait fewer than 60
        // remain, so the label reads 0.
        Assert.Equal("<b>1</b>h", Text(Bar + "Battery"));
        Assert.Equal("<b>--</b><sup>O</sup>", Text(Bar + "Temperature"));
        // Assert.Same compares references, so the icon must hold the view's own no-data sprite,
        // not merely a sprite that looks the same.
        Assert.Same(GameUiView.Instance.temperatureNoData, SceneKit.Find(Bar + "TemperatureIcon").GetComponent<Image>().sprite);
        Host.Wait(3f);
        Assert.Equal("<b>0</b>h", Text(Bar + "Battery"));
        var energy = SceneKit.Find(Bar + "Energy").GetComponent<Image>();
        GameManager.BatteryContainer.IsUnlocked = false; // no battery: the icon blinks while broken
        // The icon blinks, so one read could land on either sprite. Until retries the check within
        // a bound, and ?. covers a frame with no sprite.
        Assert.True(Until(() => energy.sprite?.name == "energyOff", 2));
        GameManager.Powerplant.IsBroken = false;
        Host.Wait(0.2f);
        Assert.Equal("energyOn", energy.sprite.name);

        // Both are nullable so that an event that was never raised leaves null, which fails
        // Assert.True and Assert.False.
        bool? paused = null, fast = null;
        // The handlers are kept in variables so the same delegates can be removed from the static
        // events at the end; otherwise they would outlive this test.
        Action<bool> onPause = p => paused = p, onFast = f => fast = f;
        ApplicationEvents.OnGamePause += onPause;
        ApplicationEvents.OnFastForward += onFast;
        Click(Bar + "PauseButton");
        float time = GameManager.GameTime;
        Host.Wait(1f);
        Assert.True(paused);
        // The exact float comparison shows that game time did not advance at all during a second
        // of pause.
        Assert.Equal(time, GameManager.GameTime);
        Click(Bar + "FastForwardButton"); // also resumes
        Assert.True(fast);
        Assert.False(paused);
        time = GameManager.GameTime;
        Host.Wait(1f);
        // One real second at fast speed must advance game time by FastGameSpeed within 10 percent:
        // a speed of 4 accepts 3.6 to 4.4.
        Assert.InRange(GameManager.GameTime - time, TimeSettings.FastGameSpeed * 0.9f, TimeSettings.FastGameSpeed * 1.1f);
        // A second click on the same button turns fast forward off again.
        Click(Bar + "FastForwardButton");
        Assert.False(fast);
        ApplicationEvents.OnGamePause -= onPause;
        ApplicationEvents.OnFastForward -= onFast;
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PauseMenuPausesResumesAndSaveAndMenuContinuesTheRun()
    {
        StartRun();
        Click(Bar + "MenuButton");
        Assert.True(Shown(Menu + "Continue"));
        // Opening the menu sets the game speed to zero.
        Assert.Equal(0f, GameManager.GameSpeed);
        Click(Menu + "Continue");
        Assert.False(Shown(Menu + "Continue"));
        Assert.Equal(TimeSettings.NormalGameSpeed, GameManager.GameSpeed);
        // Click takes several paths and clicks them in order.
        Click(Bar + "MenuButton", Menu + "Shop"); // billing's stand-in view, the game still paused
        Assert.False(Shown(Menu + "Continue"));
        Assert.True(Shown("GameUi/ShopView"));
        Assert.Equal(0f, GameManager.GameSpeed);
        Click("GameUi/ShopView/Close");
        Assert.False(Shown("GameUi/ShopView"));
        Assert.Equal(TimeSettings.NormalGameSpeed, GameManager.GameSpeed);

        // The 30-second wait lets the saved run carry game time that can be compared after
        // reloading.
        Host.Wait(30f);
        float time = GameManager.GameTime;
        Click(Bar + "MenuButton", Menu + "SaveAndMenu");
        Assert.Equal("MainMenu", Scene);
        // Survival on the main menu reopens the saved run instead of starting over.
        Click("MenuUi/MainPanel/Survival");
        Assert.Equal("GameScene", Scene);
        // The restored time may only run ahead of the saved value by up to one unit, which allows
        // for the frames that run after loading.
        Assert.InRange(GameManager.GameTime, time, time + 1f);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void HelpViewShowsTheKeyboardLayout()
    {
        StartRun();
        Click(Bar + "MenuButton", Menu + "Help");
        Assert.True(Shown("GameUi/HelpView/Pc"));
        Assert.False(Shown("GameUi/HelpView/Xbox"));
        // After pressing Switch, the Pc layout is still expected on screen.
        Click("GameUi/HelpView/Switch");
        Assert.True(Shown("GameUi/HelpView/Pc"));
        Click("GameUi/HelpView/Close");
        Assert.False(Shown("GameUi/HelpView"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void HoveringADeviceShowsItsHintUntilThePointerLeavesOrTheCameraZoomsOut()
    {
        StartRun();
        var hint = SceneKit.Find("GameUi/HintPanel/Fit");
        // While zoomed out, hovering a device leaves the hint hidden.
        Host.Hover("Fridge/Selector", true); // zoomed out: no popup, no hint
        Assert.False(hint.activeSelf);
        Host.Hover("Fridge/Selector", false);
        // After a crew member is selected from the panel, the same hover opens the hint.
        Click("GameUi/CharactersPanel/Container/Jacob");
        Host.Hover("Fridge/Selector", true);
        Assert.True(hint.activeSelf);
        Assert.Equal("Description/fridge", Text("GameUi/HintPanel/Fit/Text"));
        Host.Hover("Fridge/Selector", false);
        // The hint is checked only after a short wait, not in the frame the pointer leaves.
        Host.Wait(0.2f);
        Assert.False(hint.activeSelf);
        var highlight = SceneKit.Find(Bar + "PauseButton/Hover").GetComponent<Image>();
        // The highlight turns on with the pointer and off as it leaves, checked within the same
        // frame.
        Host.Hover(Bar + "PauseButton", true);
        Assert.True(highlight.enabled);
        Host.Hover(Bar + "PauseButton", false);
        Assert.False(highlight.enabled);

        var wood = GameManager.WoodContainer;
        var battery = GameManager.BatteryContainer;
        wood.CurrentLevel = wood.maxLevel; // nothing left to upgrade: no cost follows the hint
        battery.CurrentLevel = battery.maxLevel;
        Host.Hover("BatteryContainer/Selector", true);
        // Waiting just over a second gives the hint time to update before its text is read.
        Host.Wait(1.1f);
        Assert.Equal("Description/battery", Text("GameUi/HintPanel/Fit/Text"));
        // The pointer leaves the battery before moving to the wood container, so only one device
        // is hovered at a time.
        Host.Hover("BatteryContainer/Selector", false);
        Host.Hover("WoodContainer/Selector", true);
        Host.Wait(1.1f);
        Assert.Equal("Description/woodContainer", Text("GameUi/HintPanel/Fit/Text"));
        GameManager.Powerplant.IsBroken = true;
        Host.Hover("Powerplant/Selector", true);
        // The repair happens while the powerplant is hovered. Once the pointer leaves, its
        // selector canvas must still close.
        GameManager.Powerplant.IsBroken = false; // repaired under the pointer, the battery unlocked
        Host.Hover("Powerplant/Selector", false);
        Host.Wait(0.2f);
        Assert.False(Shown("Powerplant/Selector/Canvas"));
        // A pinch factor below 1 zooms out, and zooming out closes any open hint.
        Host.Pinch(0.5f);
        Assert.False(hint.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ContainerButtonsJumpToTheContainerAndBuyOnlyWithDiamondsOrAnAd()
    {
        StartRun();
        Click("GameUi/ContainerButtons/Electro");
        Assert.True(GameCamera.Instance.IsZoomIn);
        // The camera must stop between 0 and 2 units to the right of the container.
        Assert.InRange(CameraX - GameManager.ElectroContainer.transform.position.x, 0f, 2f);
        Assert.True(Shown("ElectroContainer/Selector/Canvas"));

        var wood = GameManager.WoodContainer;
        int count = wood.ResourcesCount;
        Click("GameUi/ContainerButtons/Wood/Buy");
        // Opening the buy popup pauses the game.
        Assert.Equal(0f, GameManager.GameSpeed);
        Assert.Equal("0", Text(Buy + "Diamonds"));
        // No rewarded ad is loaded yet, so the video button is disabled.
        Assert.False(Enabled(Buy + "VideoAd"));
        Host.Click(Buy + "Purchase"); // refused: no diamonds
        Assert.Equal(count, wood.ResourcesCount);
        Click(Buy + "Close");
        Assert.Equal(TimeSettings.NormalGameSpeed, GameManager.GameSpeed);

        IAPManager.Instance.diamondsNumber = 1; // the test's own purchase of a diamond
        Click("GameUi/ContainerButtons/Wood/Buy", Buy + "Purchase", Buy + "Close");
        // One diamond buys DIAMOND_RESOURCES_COUNT units and is spent.
        Assert.Equal(count + IAPManager.DIAMOND_RESOURCES_COUNT, wood.ResourcesCount);
        Assert.Equal(0, IAPManager.Instance.diamondsNumber);

        var food = GameManager.FoodContainer;
        count = food.ResourcesCount;
        AdsManager.Instance.rewardedAdLoaded = true; // the test's own loaded ad
        Click("GameUi/ContainerButtons/Food/Buy", Buy + "VideoAd");
        Assert.Equal(count + IAPManager.ADS_RESOURCES_COUNT, food.ResourcesCount);
        // The ad is used up once shown, so the button turns disabled again.
        Assert.False(Enabled(Buy + "VideoAd"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void RefusedStoryBelow100DaysAndBuyingInThePauseMenuOrIntoAFullContainer()
    {
        // A best run of 99 days is one short of the 100 that Story requires.
        SaveManager.Instance.SaveSurvival(99);
        Click("MenuUi/MainPanel/Story");
        Assert.True(Shown("MenuUi/StoryLockedView"));
        Click("MenuUi/StoryLockedView/Close");
        StartRun();
        // While the pause menu is open, the buy button doesn't open the popup.
        Click(Bar + "MenuButton", "GameUi/ContainerButtons/Wood/Buy");
        Assert.False(Shown(Buy + "Close"));
        Click(Menu + "Continue");

        var wood = GameManager.WoodContainer;
        IAPManager.Instance.diamondsNumber = 5;
        AdsManager.Instance.rewardedAdLoaded = true;
        // The chained assignment sets the count and records it. It leaves one unit less room than
        // an ad grants: with capacity 100 and an ad worth 20, the count is 81 with 19 free. Both
        // the ad and the diamond purchase are then refused.
        int full = wood.ResourcesCount = wood.MaxCapacityOnCurrentLevel - IAPManager.ADS_RESOURCES_COUNT + 1;
        Click("GameUi/ContainerButtons/Wood/Buy");
        Assert.False(Enabled(Buy + "VideoAd"));
        Host.Click(Buy + "Purchase");
        Assert.Equal(5, IAPManager.Instance.diamondsNumber);
        Assert.Equal(full, wood.ResourcesCount);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void MainMenuStartsTheStoryAfterABestRunOf100DaysContinuesItAndResetsProgress()
    {
        SaveManager.Instance.SaveSurvival(100); // a survival run of 100 days ended
        // Hard on the new-game view starts a fresh story at that difficulty.
        Click("MenuUi/MainPanel/Story", "MenuUi/MenuNewGameView/Hard");
        Assert.Equal("GameScene", Scene);
        Assert.False(SaveManager.Instance.SaveData.gameData.survivalMode);
        Click(Bar + "MenuButton", Menu + "SaveAndMenu");
        // With a story saved, Story goes straight to the game scene and skips the new-game view.
        Click("MenuUi/MainPanel/Story"); // the saved story continues
        Assert.Equal("GameScene", Scene);
        Assert.Equal(Difficulty.Level.Hard, SaveManager.Instance.SaveData.gameData.difficulty);

        // Reset progress: the saved games and the tutorial go, the best run stays.
        SkipTutorial();
        // The chain opens the pause menu, returns to the main menu, opens the options, chooses
        // reset and confirms it.
        Click(Bar + "MenuButton", Menu + "BackToMenu", "MenuUi/MainPanel/Options", "MenuUi/MenuRightPanelView/ResetProgress", "MenuUi/ResetProgressView/Yes");
        Assert.False(Shown("MenuUi/ResetProgressView"));
        Assert.False(TutorialManager.LearnNavigation);
        Click("MenuUi/MainPanel/Story");
        // Reaching the new-game view rather than the locked view shows that the 100-day best
        // survived the reset.
        Assert.True(Shown("MenuUi/MenuNewGameView"));
        Click("MenuUi/MenuNewGameView/Close", "MenuUi/MainPanel/Exit");
        // The check reads the request flag because the application doesn't actually quit here.
        Assert.True(Application.QuitRequested);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SurvivalGameOverGoesBackToTheMenu()
    {
        // The game-over scene is loaded directly, with no run played first.
        Host.Load("GameOverSurvival");
        Click("GameOverUi/BackToMenu");
        Assert.Equal("MainMenu", Scene);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CameraDragsAndZoomsByDoubleTapAndPinch()
    {
        StartRun();
        float x = CameraX;
        // The finger moves 400 pixels left, and the camera must move right by more than one unit.
        Host.Drag(new Vector3(1200, 500, 0), new Vector3(800, 500, 0));
        Host.Wait(1f);
        Assert.True(CameraX > x + 1f);
        // The container jump is clicked while the flick's glide is still running and must still
        // land on the container.
        Host.Drag(new Vector3(1200, 500, 0), new Vector3(800, 500, 0)); // a flick's glide, then a jump
        Click("GameUi/ContainerButtons/Electro");
        Host.Wait(1f);
        Assert.InRange(CameraX - GameManager.ElectroContainer.transform.position.x, 0f, 2f);
        // Zooming out first gives the double tap a zoomed-out camera to act on.
        Host.Pinch(0.5f);

        var tap = new Vector3(900, 500, 0);
        float size = Camera.main.orthographicSize;
        // Two zero-distance drags at the same point in a row act as a double tap.
        Host.Drag(tap, tap, 0);
        Host.Drag(tap, tap, 0);
        Assert.True(GameCamera.Instance.IsZoomIn);
        Host.Wait(1f);
        Assert.True(Camera.main.orthographicSize < size);
        Host.Pinch(0.5f);
        Assert.False(GameCamera.Instance.IsZoomIn);
        Host.Wait(0.6f);
        // A factor above 1 zooms back in.
        Host.Pinch(1.5f);
        Assert.True(GameCamera.Instance.IsZoomIn);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void GamepadOpensTheMenuPausesZoomsMovesAndSnapsToObjects()
    {
        StartRun();
        try
        {
            Host.Wait(30f); // the crew is at work, away from the camera
            Host.Press("NextObject");
            Host.Wait(1f);
            // The comparison is exact, so the glide must stop precisely on the radio.
            Assert.Equal(SceneKit.Find("Radio").transform.position.x, CameraX); // the glide ends on it
            Host.Press("Menu");
            Assert.False(MoveCamera.Instance.enabled); // the gamepad drives the camera, not the pointer
            Assert.True(Shown(Menu + "Continue"));
            // A second press closes the menu and restores normal speed.
            Host.Press("Menu");
            Assert.Equal(TimeSettings.NormalGameSpeed, GameManager.GameSpeed);
            Host.Press("Pause");
            Assert.Equal(0f, GameManager.GameSpeed);
            Host.Press("FastForward");
            // Fast forward changes FastForwardSpeed, which is read here rather than GameSpeed.
            Assert.Equal(TimeSettings.FastGameSpeed, GameManager.FastForwardSpeed);

            // The axis is held for a single frame and then released, so it acts as one push, which
            // zooms in.
            ReInput.SetAxis("UIVertical", 1f);
            Host.Frame();
            ReInput.SetAxis("UIVertical", 0f);
            Assert.True(GameCamera.Instance.IsZoomIn);
            float x = CameraX;
            ReInput.SetAxis("MoveHorizontalNoSnap", 1f);
            Host.Wait(0.5f);
            ReInput.SetAxis("MoveHorizontalNoSnap", 0f);
            // The extra half second lets the movement settle before the position is read.
            Host.Wait(0.5f);
            Assert.True(CameraX > x + 1f);

            x = CameraX;
            Host.Press("NextObject");
            Host.Wait(1f);
            // Next snaps to the right and sets a focus, and previous snaps back to the left.
            Assert.True(CameraX > x);
            Assert.NotNull(GameplayEntity.CurrentFocus);
            x = CameraX;
            Host.Press("PreviousObject");
            Host.Wait(1f);
            Assert.True(CameraX < x);

            ReInput.SetAxis("UIVertical", 1f); // the focused object's menu: the stick stays on it
            Host.Frame();
            ReInput.SetAxis("UIVertical", 0f);
            Assert.True(GameplayEntity.CurrentFocus.IsMenuSelected);
            x = CameraX;
            ReInput.SetAxis("MoveHorizontalNoSnap", 1f);
            Host.Wait(0.5f);
            ReInput.SetAxis("MoveHorizontalNoSnap", 0f);
            Host.Wait(0.5f);
            // With the object's menu selected, the stick leaves the camera exactly where it was.
            Assert.Equal(x, CameraX);
        }
        finally
        {
            // The finally block restores pointer input even when an assertion throws, so later
            // tests find MoveCamera enabled.
            MouseTakesOver();
        }
        Assert.True(MoveCamera.Instance.enabled);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>The mouse moves, so it takes over again (the input mode is kept in a static).</summary>
    static void MouseTakesOver()
    {
        // The mouse is moved to a point near the corner, and one frame is run so the move is seen.
        Input.SetMousePosition(new Vector3(5, 5, 0));
        Host.Frame();
    }

    [Fact]
    public void AHeldSnapButtonSnapsEachFrameAndTheLastGlideEnds()
    {
        StartRun(); // the crew walks by the camera: a snap's target may be one of them
        try
        {
            ReInput.SetButton("NextObject", true);
            // Holding the button for 1.3 seconds makes the snap fire on many frames.
            Host.Wait(1.3f);
            ReInput.SetButton("NextObject", false);
            Host.Wait(3f);
            // After 3 seconds with the button released, no glide toward a focus may still be
            // running.
            Assert.False(GameCamera.Instance.IsMovingToFocus);
        }
        finally
        {
            MouseTakesOver();
        }
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PlatformSettersFpsCounterParallaxAndClouds()
    {
        StartRun();
        // The top bar's anchorMin of (0.5, 1) anchors it at the top centre of the screen.
        Assert.Equal(new Vector2(0.5f, 1f), SceneKit.Find("GameUi/TopBar").GetComponent<RectTransform>().anchorMin);
        Assert.Equal(0.75f, SceneKit.Find("GameUi/CharactersPanel").GetComponent<CanvasGroup>().alpha);
        Assert.NotNull(SceneKit.Find("GameUi/KeyboardHint")); // built without the mobile input symbol
        Assert.NotNull(SceneKit.Find("GameUi/TouchHint"));
        Assert.False(SceneKit.Find(Bar + "PauseButton/Hover").GetComponent<Image>().enabled);

        // ConvertAll fills a ten-slot array with the same path, so the FPS counter is clicked ten
        // times. The five clicks below remove the FPSDisplay again.
        Click(Array.ConvertAll(new string[10], _ => "GameUi/FPSCounter"));
        Assert.Contains("gui: ", Host.Screen()); // the frame time and fps
        Click(Array.ConvertAll(new string[5], _ => "GameUi/FPSCounter"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<FPSDisplay>());

        Host.Drag(new Vector3(1200, 500, 0), new Vector3(600, 500, 0));
        Host.Wait(1f);
        Assert.NotEqual(0f, Camera.main.transform.position.x);
        // The far layer follows the camera at 0.9 of its x, to three decimals: a camera at 10 puts
        // it at 9.
        Assert.Equal(Camera.main.transform.position.x * 0.9f, SceneKit.Find("Background/Far").transform.position.x, 3);
        var cloud = UnityEngine.Object.FindObjectOfType<Cloud>();
        float cx = cloud.Position.x;
        Host.Wait(1f);
        // The cloud drifts left as time passes.
        Assert.True(cloud.Position.x < cx);
        Assert.Empty(EngineHost.Errors);
    }
}
