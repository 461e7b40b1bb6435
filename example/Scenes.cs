// The game's scenes as their scene files would hold them: menus, HUD, popups and
// managers here, the GameScene's world in Scenes.World.cs.
//
// What a user clicks:
//   MainMenu:  MenuUi/MainPanel/Story | Survival | Options | Shop | Exit
//              MenuUi/MenuNewGameView/Easy | Medium | Hard | No | Close,  MenuUi/<View>/Close for the other views
//              MenuUi/MenuRightPanelView/ResetProgress | Help,  MenuUi/ResetProgressView/Yes,  MenuUi/HelpView/Switch | Close
//   GameScene: GameUi/TopBar/PauseButton | FastForwardButton | MenuButton,  GameUi/FPSCounter (ten clicks)
//              GameUi/ContainerButtons/Wood | Food | Electro | Battery (jump to it), .../Wood/Buy | Food/Buy | Electro/Buy
//              GameUi/CharactersPanel/Container/Anna .. Richard (jump to a colonist)
//              GameUi/ExitGameView/Continue | Shop | Help | SaveAndMenu | BackToMenu | Close
//              GameUi/HelpView/Switch | Close,  GameUi/ShopView/Close,  GameUi/TutorialPopup/Left | Right | Close
//              GameUi/BuyResourcesPopup/VideoAd | Purchase | Close,  GameUi/KillPopup/Yes | No,  GameUi/RevivePopup/Yes | No
//   GameOver, GameOverSurvival, Outro:  GameOverUi/BackToMenu, OutroUi/BackToMenu
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using I2.Loc;
using Lean.Touch;
using MagneticScrollView;
using Rewired.Integration.UnityUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;
using Object = UnityEngine.Object;

/// <summary>
/// Registers the game's scenes with the SceneManager and builds each one in code, object by object.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene("MainMenu", BuildMainMenu);
        SceneManager.RegisterScene("GameScene", BuildGameScene);
        SceneManager.RegisterScene("GameOver", BuildGameOver);
        SceneManager.RegisterScene("GameOverSurvival", BuildGameOverSurvival);
        SceneManager.RegisterScene("Outro", BuildOutro);
    }

    /// <summary>
    /// The managers kept across scenes: every scene holds them, and a copy is placed only when none
    /// was brought along from an earlier scene.
    /// </summary>
    static void BuildKept()
    {
        if (Object.FindObjectOfType<SaveManager>() == null)
        {
            Obj<SaveManager>("SaveManager");
        }
        if (Object.FindObjectOfType<AudioManager>() == null)
        {
            Fill(Obj<AudioManager>("AudioManager"));
        }
        if (Object.FindObjectOfType<SceneLoader>() == null)
        {
            Obj<SceneLoader>("SceneLoader");
        }
    }

    static void BuildEventSystem()
    {
        Obj<EventSystem>("EventSystem").gameObject.AddComponent<RewiredStandaloneInputModule>();
    }

    /// <summary>A UI canvas (a view, popup or panel shown on its own) under parent, or at the root.</summary>
    static Transform Canvas(string name, Transform parent = null, bool active = true)
    {
        var go = Ui(name, parent, active);
        go.AddComponent<Canvas>();
        return go.transform;
    }

    /// <summary>A text holding the translation of a localisation term, as the scene's localize component sets it.</summary>
    static TextMeshProUGUI Label(string name, Transform parent, string term)
    {
        return Text(name, parent, LocalizationManager.GetTranslation(term));
    }

    /// <summary>A MobileMenuButton of the named type, clicked through its Button.</summary>
    static MobileMenuButton MenuButton(string name, Transform parent, string type, string term = null)
    {
        var button = Button(name, parent, null);
        var menuButton = button.gameObject.AddComponent<MobileMenuButton>();
        var field = typeof(MobileMenuButton).GetField("buttonType", BindingFlags.Instance | BindingFlags.NonPublic);
        field.SetValue(menuButton, Enum.Parse(field.FieldType, type));
        button.onClick.AddListener(menuButton.OnButtonClick);
        if (term != null)
        {
            Label("Label", button.transform, term);
        }
        return menuButton;
    }

    /// <summary>The help screen: one image per input device, a switch between them and a way back.</summary>
    static Transform BuildHelpView(Transform parent)
    {
        var view = Canvas("HelpView", parent);
        var help = view.gameObject.AddComponent<HelpView>();
        Set(help, "playStation", Ui("PlayStation", view));
        Set(help, "xBox", Ui("Xbox", view));
        var pc = Ui("Pc", view);
        Label("MoveCamera", pc.transform, "Help/moveCamera");
        Label("ZoomIn", pc.transform, "Help/zoomIn");
        Label("Pause", pc.transform, "Help/pause");
        Set(help, "pc", pc);
        Button("Switch", view, help.SwitchScreen);
        MenuButton("Close", view, "CloseView", "Help/back");
        return view;
    }

    // ---- MainMenu ----

    static void BuildMainMenu()
    {
        BuildKept();
        BuildEventSystem();
        var menu = Obj<MenuManager>("MenuManager");
        var ui = Canvas("MenuUi");

        var main = Ui("MainPanel", ui).transform;
        MenuButton("Story", main, "Story", "Menu/storyMode");
        MenuButton("Survival", main, "Survival", "Menu/survival");
        MenuButton("Options", main, "Options", "Menu/settings");
        MenuButton("Shop", main, "Shop", "Menu/menuShop");
        MenuButton("Exit", main, "Exit", "Menu/exit");

        var views = new List<MenuManager.View>();
        Transform View(ViewList.ViewType type, string title)
        {
            var view = type == ViewList.ViewType.HelpView ? BuildHelpView(ui) : Canvas(type.ToString(), ui);
            views.Add(new MenuManager.View { type = type, view = view.gameObject });
            if (title != null)
            {
                Label("Title", view, title);
            }
            return view;
        }

        var options = View(ViewList.ViewType.MenuRightPanelView, "Menu/settings");
        MenuButton("ResetProgress", options, "ResetProgress", "Menu/menuResetProgress");
        MenuButton("Help", options, "GameHelp", "Menu/help");
        MenuButton("Close", options, "CloseView", "Menu/back");

        var newGame = View(ViewList.ViewType.MenuNewGameView, "Menu/difficulty");
        MenuButton("Easy", newGame, "NewGameEasy", "Menu/easy");
        MenuButton("Medium", newGame, "NewGameMedium", "Menu/medium");
        MenuButton("Hard", newGame, "NewGameHard", "Menu/hard");
        MenuButton("No", newGame, "NewGameNo", "Menu/help");
        MenuButton("Close", newGame, "CloseView", "Menu/back");

        var locked = View(ViewList.ViewType.StoryLockedView, "Menu/storyLockedTitle");
        Label("Message", locked, "Menu/storyLockedMessage");
        MenuButton("Close", locked, "CloseView", "Menu/ok");

        MenuButton("Close", View(ViewList.ViewType.ShopView, "Menu/menuShop"), "CloseView", "Menu/back");
        var reset = View(ViewList.ViewType.ResetProgressView, "Menu/confirmationAsk");
        MenuButton("Yes", reset, "ResetProgressYes", "Menu/yes");
        MenuButton("Close", reset, "CloseView", "Menu/no");
        MenuButton("Close", View(ViewList.ViewType.PlayForFreeView, "Menu/playForFreeTitle"), "CloseView", "Menu/back");
        // The help screen shows and hides itself; listed here too so the menu starts without it.
        View(ViewList.ViewType.HelpView, null);

        Set(menu, "views", views.ToArray());
    }

    // ---- GameScene ----

    static void BuildGameScene()
    {
        BuildKept();
        // The HUD's canvas with the tutorial, and the notifications, come before the world: their
        // Start (normal speed, the popup hidden, the list cleared) must not undo a tutorial step or
        // a notification that a loaded world raises in its own Start.
        var ui = Canvas("GameUi");
        BuildTutorial(ui);
        Obj<NotificationManager>("NotificationManager");
        BuildWorld();
        BuildEventSystem();
        BuildCamera();
        BuildScenery();

        Fill(Obj<ObjectLightNoPowerSynchro>("ObjectLightNoPowerSynchro"));
        Fill(Obj<GamepadSupport>("GamepadSupport"));
        Fill(Obj<GamepadCursorController>("GamepadCursorController"));

        // The cold-shelter warning hangs over the shelter.
        var heaters = Object.FindObjectsOfType<Heater>();
        var cold = Obj<Animator>("ColdShelterNotification", null, heaters.Average(h => h.transform.position.x));
        var coldCanvas = Canvas("Canvas", cold.transform, false); // shown by the warning
        Label("Text", coldCanvas, "Notifications/coldShelter");
        Set(cold.gameObject.AddComponent<ColdShelterNotification>(), "childrenCanvas", coldCanvas.gameObject);
        Set(cold.GetComponent<ColdShelterNotification>(), "Anim", cold);

        // Templates that code instantiates, kept out of the scene under an inactive holder.
        var prefabs = Obj("Prefabs", null, 0, 0, false);
        var fpsPrefab = Obj<FPSDisplay>("FPSDisplay", prefabs.transform).gameObject;

        BuildHud(ui);
        BuildContainerButtons(ui);
        BuildCharactersPanel(ui);
        BuildGameViews(ui);

        var fps = Button("FPSCounter", ui, null).gameObject.AddComponent<AddFPSCounter>();
        fps.GetComponent<Button>().onClick.AddListener(fps.AddClick);
        Set(fps, "fpsPrefab", fpsPrefab);
        Set(Ui<DebugButton>("DebugPanel", ui), "fpsPrefab", fpsPrefab);
        // Platform helpers: keyboard hints and touch hints, and a panel only the story shows.
        Ui<DestroyOnMobile>("KeyboardHint", ui);
        Ui<DestroyOnStandalone>("TouchHint", ui);
        Ui<DestroyOnSurvival>("StoryHint", ui);
    }

    /// <summary>
    /// The camera rig: a body that MoveCamera drags and GameCamera zooms, shakes and glides, with the
    /// main camera and the night overlay on it. Its bounds keep the view over the world.
    /// </summary>
    static void BuildCamera()
    {
        float minX = EngineHost.RootObjects.Min(o => o.transform.position.x) + 10f;
        float maxX = EngineHost.RootObjects.Max(o => o.transform.position.x) - 10f;
        var rig = Obj<Rigidbody2D>("CameraRig");
        var camera = Obj<Camera>("Main Camera", rig.transform);
        camera.gameObject.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 2f, -10f);
        var overlay = Obj<SpriteRenderer>("NightOverlay", camera.transform);
        overlay.gameObject.AddComponent<OverlayNightCamera>();

        var move = rig.gameObject.AddComponent<MoveCamera>();
        move.Camera = camera;
        move.leftZoomOutMin = move.leftZoomOutMax = move.leftZoomInMin = move.leftZoomInMax = minX;
        move.rightZoomOutMin = move.rightZoomOutMax = move.rightZoomInMin = move.rightZoomInMax = maxX;
        Set(move, "freeMoveCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
        rig.gameObject.AddComponent<GameCamera>();
        Obj<LeanTouch>("LeanTouch");
    }

    /// <summary>Background layers, clouds, weather effects and the red monitors.</summary>
    static void BuildScenery()
    {
        var background = Obj<Parallax>("Background");
        var layers = new[] { "Far", "Mid", "Near" }.Select(n => Obj<SpriteRenderer>(n, background.transform).transform).ToArray();
        Set(background, "layers", layers);
        Set(background, "parallaxSpeed", new[] { 0.9f, 0.6f, 0.3f });
        Set(background, "parallaxLayerOffset", new[] { 0f, 0f, 0f });
        Fill(layers[0].gameObject.AddComponent<SurvivalSpriteSwap>());

        var clouds = Obj<CloudsPool>("Clouds");
        for (int i = 0; i < 5; i++)
        {
            Obj<SpriteRenderer>("Cloud_" + i, clouds.transform).gameObject.AddComponent<Cloud>();
        }

        var fog = Obj<Fog>("Fog");
        Obj<SpriteRenderer>("Layer_0", fog.transform);
        Obj<SpriteRenderer>("Layer_1", fog.transform);
        var snow = Obj<Snow>("Snow");
        Set(snow, "snow", Obj<SpriteRenderer>("Snow", snow.transform).gameObject);
        Set(snow, "stormSnow", Obj<SpriteRenderer>("StormSnow", snow.transform).gameObject);

        var monitors = Obj<RedMonitors>("RedMonitors", null, -4f, GamePlayerSettings.BasePlayerPosY + 2f);
        Set(monitors, "monitor", Enumerable.Range(0, 3).Select(i => Obj<SpriteRenderer>("Monitor_" + i, monitors.transform, i).gameObject).ToArray());
    }

    /// <summary>The HUD: stocks, battery, power, weather, clock, pause, fast-forward and the pause-menu button.</summary>
    static void BuildHud(Transform ui)
    {
        var view = ui.gameObject.AddComponent<GameUiView>();
        var bar = Ui("TopBar", ui).transform;
        Set(bar.gameObject.AddComponent<MobileCanvasSetter>(), "mobileScale", 1f);
        Set(bar.GetComponent<MobileCanvasSetter>(), "pinTop", true);
        foreach (var stock in new[] { "wood", "food", "electro" })
        {
            var name = char.ToUpper(stock[0]) + stock.Substring(1);
            Set(view, stock + "Mesh", Text(name, bar));
            Set(view, stock + "Warning", Ui(name + "Warning", bar));
        }
        Set(view, "batteryMesh", Text("Battery", bar));
        Set(view, "resourcesLevelAnim", bar.gameObject.AddComponent<Animator>());
        Set(view, "leftBarBg", Ui<Image>("LeftBar", bar));
        Set(view, "energyImage", Ui<Image>("Energy", bar));
        Set(view, "hourMesh", Text("Hour", bar));
        Set(view, "dayMesh", Text("Day", bar));
        Set(view, "temperatureMesh", Text("Temperature", bar));
        Set(view, "temperatureImage", Ui<Image>("TemperatureIcon", bar));

        var pause = Button("PauseButton", bar, view.PauseGame);
        Set(view, "pauseButton", pause.image);
        var fast = Button("FastForwardButton", bar, view.FastForward);
        Set(view, "fastForwardAnim", fast.gameObject.AddComponent<Animator>());
        var menu = MenuButton("MenuButton", bar, "OpenGameMenu");
        foreach (var hovered in new Component[] { pause, fast, menu })
        {
            Ui<Image>("Hover", hovered.transform).gameObject.AddComponent<DisableHooverOnStart>();
            hovered.gameObject.AddComponent<HintHover>();
        }
        Fill(view);
    }

    /// <summary>A button a container that jumps to it, and for the three stocks a buy button.</summary>
    static void BuildContainerButtons(Transform ui)
    {
        var panel = Ui("ContainerButtons", ui).transform;
        void Add(string name, Component container, Func<ContainerButton, UnityEngine.Events.UnityAction> buy)
        {
            var jump = Button(name, panel, null);
            var button = jump.gameObject.AddComponent<ContainerButton>();
            Set(button, "objectSpriteSelector", container.GetComponentInChildren<SpriteSelector>(true));
            jump.onClick.AddListener(button.MoveToContainer);
            if (buy != null)
            {
                Button("Buy", jump.transform, buy(button));
            }
        }
        Add("Wood", Object.FindObjectOfType<WoodResourcesContainer>(), b => b.OpenPopupForWood);
        Add("Food", Object.FindObjectOfType<FoodResourcesContainer>(), b => b.OpenPopupForFood);
        Add("Electro", Object.FindObjectOfType<ElectroResourcesContainer>(), b => b.OpenPopupForElectro);
        Add("Battery", Object.FindObjectOfType<BatteryResourcesContainer>(), null);
    }

    /// <summary>The roster: a button a colonist, each jumping the camera to it.</summary>
    static void BuildCharactersPanel(Transform ui)
    {
        var panel = Ui<CharactersPanel>("CharactersPanel", ui);
        panel.gameObject.AddComponent<MobileAlfaSetter>();
        var container = Ui("Container", panel.transform).transform;
        var buttons = new List<PlayerButton>();
        foreach (PlayerData.CharacterTypes type in Enum.GetValues(typeof(PlayerData.CharacterTypes)))
        {
            var jump = Button(type.ToString(), container, null);
            var button = jump.gameObject.AddComponent<PlayerButton>();
            button.player = Find("Player_" + type).GetComponent<Player>();
            Set(button, "masterAnim", jump.gameObject.AddComponent<Animator>());
            Set(button, "avatarAnim", Ui<Animator>("Avatar", jump.transform));
            jump.onClick.AddListener(button.MoveCameraToPlayer);
            buttons.Add(button);
        }
        Set(panel, "playerButton", buttons.ToArray());
        Set(panel, "charactersContainer", container.gameObject);
    }

    /// <summary>Hint line, dialog, day banner, pause menu, help and the two popups.</summary>
    static void BuildGameViews(Transform ui)
    {
        var hint = Ui<HintPanel>("HintPanel", ui);
        var fit = Canvas("Fit", hint.transform, false);
        Set(hint, "textMesh", Text("Text", fit));
        Set(hint, "fitPanel", fit.gameObject);

        var dialog = Ui<DialogManager>("Dialog", ui);
        var panel = Canvas("Panel", dialog.transform);
        Set(dialog, "mobileDialogPanel", panel.gameObject);
        Set(dialog, "mobileAvatar", Ui<Image>("Avatar", panel));
        Set(dialog, "mobileDialogMesh", Text("Text", panel));
        Fill(dialog);

        var day = Ui<SurvivalNotification>("SurvivalNotification", ui);
        Set(day, "dayMesh", Text("Day", Canvas("Banner", day.transform, false)));

        var exit = Canvas("ExitGameView", ui);
        var exitView = exit.gameObject.AddComponent<ExitGameView>();
        var resume = Button("Continue", exit, exitView.Continue);
        resume.gameObject.AddComponent<GamepadFirstSelection>().m_AutoselectOnEnabled = true;
        Label("Label", resume.transform, "Menu/continueGame");
        Label("Label", Button("Shop", exit, exitView.OnShopButtonTapped).transform, "Menu/menuShop");
        MenuButton("Help", exit, "GameHelp", "Menu/help");
        MenuButton("SaveAndMenu", exit, "SaveAndBackToMenu", "Menu/backToMenu");
        MenuButton("BackToMenu", exit, "BackToMenu", "Menu/exitGame");
        MenuButton("Close", exit, "CloseView", "Menu/back");

        BuildHelpView(ui);

        // The shop, as the main menu has it (billing's stand-in view), shown for ShopView alone.
        var shop = Canvas("ShopView", ui);
        Label("Title", shop, "Menu/menuShop");
        MenuButton("Close", shop, "CloseView", "Menu/back");
        Set(Obj<MenuManager>("MenuManager"), "views", new[] { new MenuManager.View { type = ViewList.ViewType.ShopView, view = shop.gameObject } });

        var buy = Canvas("BuyResourcesPopup", ui);
        var buyPopup = buy.gameObject.AddComponent<BuyResourcesPopup>();
        Label("Title", buy, "Menu/shopResourcesTitle");
        Set(buyPopup, "resourceIconLeft", Ui<Image>("IconLeft", buy));
        Set(buyPopup, "resourceIconRight", Ui<Image>("IconRight", buy));
        Set(buyPopup, "videoAdButton", Button("VideoAd", buy, buyPopup.OnVideoAdTapped));
        Set(buyPopup, "purchaseButton", Button("Purchase", buy, buyPopup.OnBuyResourceTapped));
        Set(buyPopup, "diamondsNumberMesh", Text("Diamonds", buy));
        Set(buyPopup, "colorActive", Color.white);
        Set(buyPopup, "colorDisabled", new Color(0.5f, 0.5f, 0.5f, 1f));
        Button("Close", buy, buyPopup.OnCloseButtonTapped);
        Fill(buyPopup, 3);

        var kill = Canvas("KillPopup", ui);
        var killPopup = kill.gameObject.AddComponent<KillPopup>();
        Set(killPopup, "titleMesh", Text("Title", kill));
        Label("Label", Button("Yes", kill, killPopup.OnClickYes).transform, "Menu/yes");
        Label("Label", Button("No", kill, killPopup.OnClickNo).transform, "Menu/no");

        var revive = Canvas("RevivePopup", ui);
        var revivePopup = revive.gameObject.AddComponent<RevivePopup>();
        Set(revivePopup, "titleMesh", Text("Title", revive));
        Label("Label", Button("Yes", revive, revivePopup.OnClickYes).transform, "Menu/yes");
        Label("Label", Button("No", revive, revivePopup.OnClickNo).transform, "Menu/no");
    }

    /// <summary>
    /// The tutorial: its manager, and the popup with a viewport a step holding its pages (the
    /// first one shown), the arrows that turn them and a close button.
    /// </summary>
    static void BuildTutorial(Transform ui)
    {
        var popup = Canvas("TutorialPopup", ui);
        var tutorialPopup = popup.gameObject.AddComponent<TutorialPopup>();
        var scroll = Ui<MagneticScrollRect>("Scroll", popup);
        tutorialPopup.magneticScroll = scroll;
        Set(tutorialPopup, "buttonLeft", Button("Left", popup, scroll.PreviousPage).gameObject);
        Set(tutorialPopup, "buttonRight", Button("Right", popup, scroll.NextPage).gameObject);
        Set(tutorialPopup, "indexTable", Ui("Index", popup));
        Button("Close", popup, tutorialPopup.OnTutorialCloseClicked);

        var manager = Obj<TutorialManager>("TutorialManager");
        Set(manager, "tutorialPopup", tutorialPopup);
        // Pages a step; the terms of a step with more than one are numbered from 1.
        var steps = new[]
        {
            ("vpNavi", "Navigation", "tutorial_navigation", 2), ("vpReso", "Resources", "tutorial_resources", 5),
            ("vpChar", "Character", "tutorial_character", 4), ("vpColdOut", "ColdOutside", "tutorial_coldOutside", 2),
            ("vpBadCond", "BadCondition", "tutorial_badCondition", 1), ("vpPowerpl", "PowerplantBroken", "tutorial_powerplantBroken", 1),
            ("vpObjBrok", "ObjectBroken", "tutorial_objectBroken", 1), ("vpUpgr", "Upgrade", "tutorial_upgrade", 1),
            ("vpColdIns", "ColdInside", "tutorial_coldInside", 1),
        };
        foreach (var (field, name, term, pages) in steps)
        {
            var viewport = Ui(name, scroll.transform, false);
            for (int i = 1; i <= pages; i++)
            {
                Label("Text", Ui("Page" + i, viewport.transform, i == 1).transform, "Tutorial/" + term + (pages > 1 ? i.ToString() : ""));
            }
            Set(manager, field, viewport.GetComponent<RectTransform>());
        }
    }

    // ---- GameOver, GameOverSurvival, Outro ----

    /// <summary>The survival score: days of this run and the best run, the last screenshot, the way back.</summary>
    static void BuildGameOverSurvival()
    {
        BuildKept();
        BuildEventSystem();
        var ui = Canvas("GameOverUi");
        var score = ui.gameObject.AddComponent<GameOverScore>();
        Label("ScoreTitle", ui, "Cutscenes/score");
        Set(score, "scoreMeshMobile", Text("Score", ui));
        Set(score, "daysScoreMobile", Text("Days", ui));
        Label("BestTitle", ui, "Cutscenes/bestScore");
        Set(score, "bestScoreMeshMobile", Text("BestScore", ui));
        Set(score, "daysBestMobile", Text("BestDays", ui));
        Set(score, "gameScreenshot", Ui<Image>("Screenshot", ui));
        MenuButton("BackToMenu", ui, "BackToMenu", "Menu/backToMenu");
    }

    /// <summary>The story's end when the whole crew is dead: the way back to the menu.</summary>
    static void BuildGameOver()
    {
        BuildKept();
        BuildEventSystem();
        var ui = Canvas("GameOverUi");
        Label("Title", ui, "Notifications/isDead");
        MenuButton("BackToMenu", ui, "BackToMenu", "Menu/backToMenu");
    }

    /// <summary>The story's end when the crew flies away: the outro texts and the way back to the menu.</summary>
    static void BuildOutro()
    {
        BuildKept();
        BuildEventSystem();
        var ui = Canvas("OutroUi");
        for (int i = 1; i <= 5; i++)
        {
            Label("Outro_" + i, ui, "Cutscenes/outro_" + i);
        }
        MenuButton("BackToMenu", ui, "BackToMenu", "Menu/backToMenu");
    }
}
