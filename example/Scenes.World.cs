// The GameScene's world as its scene file would hold it; the UI part is in Scenes.cs.
//
// Root objects, left to right along x (the ground is GamePlayerSettings.BasePlayerPosY):
//   Mine (tag "mine"), Tree_0..Tree_7, Ship, Module_0..Module_2, ModuleEnd, Grave_0..Grave_4,
//   Shelter (tag "shelter") with HeatZone_0..HeatZone_3 (tag "heatZone", one a section),
//   WoodContainer, Furnace, Heater_0, Fridge, LabTerminal, Plants, Heater_1, LearnTerminal, Radio,
//   BatteryContainer, Heater_2, CapsuleQueue, Capsule_0, Capsule_1, CapsuleExit, ElectroContainer, Heater_3,
//   Powerplant (tag "powerplant", raised; its doors PowerplantEnter_Left/Right, terminals Terminal_0/1, Curtain),
//   WeatherStation, WeatherStationLight, Monolith (MonolithGame), Wastes_0..Wastes_5,
//   Waypoints, GameManager, BreakManager, StoryEventManager, StoryGlitchManager (StoryGlitch_0..9),
//   Player_Anna, Player_Desmond, Player_Jacob, Player_John, Player_Juliett, Player_Kate, Player_Mark, Player_Richard.
//
// What a user clicks (a popup opens while the camera is zoomed in):
//   sprites:  X/Selector for X = Player_*, WoodContainer, Furnace, Fridge, LabTerminal, ElectroContainer,
//             BatteryContainer, Heater_i, Capsule_i, Powerplant, WeatherStation, Radio, Grave_i/Stone
//   device action (repair or upgrade):  X/Selector/Canvas/Buttons/Action
//   colonist popup:  Player_Anna/Selector/Canvas/Alive/Eat | Rest | Wait | Kill
//                    hover Player_Anna/Selector/Canvas/Alive/Work on, then .../Alive/WorkSection/WorkWood | WorkFood | WorkElectro | WorkBattery
//                    hover Player_Anna/Selector/Canvas/Alive/Learn on, then .../Alive/LearnSection/LearnWood | LearnFood | LearnElectro | LearnBattery
//                    Player_Anna/Selector/Canvas/Dead/Bury | Fridge | Revive,  Player_Anna/Selector/Canvas/FlyAway/FlyAway
//   ship modules:    Module_0/Body/Canvas/Repair (and Module_1, Module_2)
using System;
using System.Collections.Generic;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    static void BuildWorld()
    {
        float y = GamePlayerSettings.BasePlayerPosY;
        float up = y + 4f; // the power plant's floor

        // Outside, left: trees, the ship with its modules, the graves, the mine the colonists come from.
        for (int i = 0; i < 8; i++)
        {
            var tree = Obj("Tree_" + i, null, -80f + 3f * i, y);
            World.Node("Node", tree.transform, 0, 0, Node.Type.Tree);
            var t = tree.AddComponent<Tree>();
            Set(t, "containerIndex", i);
            Set(t, "maxCapacity", 30);
            Set(t, "unlimitedResources", i == 0); // the farthest never runs out: a wood trip needs one tree with stock
            Fill(Set(t, "m_resourcesCount", 30));
        }
        World.Node("Ship", null, -52f, y, Node.Type.Ship);
        for (int i = 0; i < 3; i++)
        {
            var module = Obj("Module_" + i, null, -58f + 6f * i, y);
            var body = Obj("Body", module.transform);
            Obj<SpriteRenderer>("Part", body.transform);
            var m = module.AddComponent<Module>();
            Set(m, "moduleIndex", i);
            Set(m, "repairElectroCost", 10);
            Set(m, "targetPosY", 3f);
            Fill(Set(m, "moduleObject", body));
            module.AddComponent<DestroyOnSurvival>(); // the ship is the story's way out: no module in survival
            var canvas = Obj<Canvas>("Canvas", body.transform, 0, 2f).transform;
            World.ButtonTo("Repair", canvas, m.Repair);
        }
        Fill(Obj("ModuleEnd", null, -41f, y).AddComponent<SpriteRenderer>().gameObject.AddComponent<ModuleEnd>());
        for (int i = 0; i < 5; i++)
        {
            var grave = Obj("Grave_" + i, null, -38f + 1.5f * i, y);
            var stone = Obj("Stone", grave.transform);
            var g = grave.AddComponent<Grave>();
            Set(g, "graveIndex", i);
            Set(g, "graveObject", stone);
            Set(World.Popup<GraveWorldSpaceCanvas>(stone.transform, null, null), "grave", g);
            World.Entity(grave, GameplayEntity.EntityType.Grave);
        }
        World.Area("Mine", null, -92f, y, 4f, 4f, "mine"); // off the paths: leaving it rests and warms a colonist

        // The shelter: four sections, each a heat zone with its heater.
        World.Area("Shelter", null, 0, y, 48f, 6f, "shelter");
        for (int i = 0; i < 4; i++)
        {
            World.Area("HeatZone_" + i, null, -18f + 12f * i, y, 12f, 6f, "heatZone");
        }

        var furnace = Obj("Furnace", null, -17f, y);
        furnace.AddComponent<Animator>();
        furnace.AddComponent<Furnace>();
        World.Popup<FurnaceWorldSpaceCanvas>(furnace.transform, "Description/furnace", c => c.HandleButtonPress);
        World.Entity(furnace, GameplayEntity.EntityType.SelectableOnlyWhenBroken);

        var lab = Obj("LabTerminal", null, -4f, y);
        World.Node("Node", lab.transform, 0, 0, Node.Type.LabTerminal);
        Fill(Set(lab.AddComponent<LabTerminal>(), "repairElectroCost", 4));
        World.Glitch(lab.transform);
        World.Popup<LabTerminaWorldSpaceCanvas>(lab.transform, "Description/labTerminal", c => c.HandleButtonPress);
        World.Entity(lab, GameplayEntity.EntityType.SelectableOnlyWhenBroken);
        Obj("Plants", null, -2.5f, y).AddComponent<Animator>().gameObject.AddComponent<Plants>();

        var learn = Obj("LearnTerminal", null, 3f, y);
        World.Node("Node", learn.transform, 0, 0, Node.Type.LearnTerminal);
        learn.AddComponent<LearnTerminal>();

        var radio = Obj("Radio", null, 6f, y);
        World.Popup<RadioWorldSpaceCanvas>(radio.transform, null, null);
        World.Entity(radio, GameplayEntity.EntityType.AllwaysSelectable);

        var battery = Obj("BatteryContainer", null, 8.5f, y);
        var batteryContainer = battery.AddComponent<BatteryResourcesContainer>();
        Set(batteryContainer, "maxCapacityOnLevel", new[] { 600, 900, 1200, 1500 });
        Set(batteryContainer, "nextUpgradeElectroCost", new[] { 10, 15, 20, 0 });
        Fill(batteryContainer);
        World.Popup<BatteryWorldSpaceCanvas>(battery.transform, "Description/battery", c => c.HandleButtonPress);
        World.Entity(battery, GameplayEntity.EntityType.AllwaysSelectable);

        // Heaters, one a section, right of each section's middle.
        for (int i = 0; i < 4; i++)
        {
            var heater = Obj("Heater_" + i, null, -13f + 12f * i, y);
            heater.AddComponent<SpriteRenderer>();
            heater.AddComponent<Animator>();
            var h = heater.AddComponent<Heater>();
            Set(h, "heaterIndex", i);
            Fill(Set(h, "repairElectroCost", 3));
            h.m_heatLevelInSection = 1f; // warm until its Start loads the save, so no cold warning at load
            World.Glitch(heater.transform);
            var canvas = World.Popup<HeaterWorldSpaceCanvas>(heater.transform, "Description/heater", c => c.HandleButtonPress);
            Set(canvas, "heater", h);
            World.Entity(heater, GameplayEntity.EntityType.SelectableOnlyWhenBroken);
        }

        // The wood container starts after the heaters have loaded their heat, so its furnace-off
        // event at load cools the saved heat.
        var wood = Obj("WoodContainer", null, -21f, y);
        World.Node("Node", wood.transform, 0, 0, Node.Type.WoodDump);
        var woodContainer = wood.AddComponent<WoodResourcesContainer>();
        World.Levels(woodContainer);
        Set(woodContainer, "glassScaleOnLevel", new[] { Vector3.one, Vector3.one, Vector3.one, Vector3.one });
        Set(woodContainer, "maxWoodLevelY", 1f);
        Fill(woodContainer);
        World.Glitch(wood.transform);
        World.Popup<WoodWorldSpaceCanvas>(wood.transform, "Description/woodContainer", c => c.HandleButtonPress);
        World.Entity(wood, GameplayEntity.EntityType.AllwaysSelectable);

        // Capsules: the queue waits left of them, leavers step out right of them.
        var capsuleQueue = World.Node("CapsuleQueue", null, 13f, y, Node.Type.CapsuleQueue);
        for (int i = 0; i < 2; i++)
        {
            var capsule = Obj("Capsule_" + i, null, 15.5f + 3f * i, y);
            var node = World.Node("Node", capsule.transform, 0, 0, Node.Type.Capsule);
            var c = capsule.AddComponent<Capsule>();
            c.capsuleIndex = i;
            c.repairElectroCost = 4;
            Set(c, "capsuleMinY", y);
            Set(c, "capsuleMaxY", y + 1.5f);
            Fill(c);
            node.capsule = c;
            World.Glitch(capsule.transform);
            var canvas = World.Popup<CapsuleWorldSpaceCanvas>(capsule.transform, "Description/capsule", p => p.HandleButtonPress);
            Set(canvas, "capsule", c);
            World.Entity(capsule, GameplayEntity.EntityType.SelectableOnlyWhenBroken);
        }
        World.Node("CapsuleExit", null, 20.5f, y, Node.Type.CapsuleExit, false);

        var electro = Obj("ElectroContainer", null, 22.5f, y);
        World.Node("Node", electro.transform, 0, 0, Node.Type.WastesDump);
        var electroContainer = electro.AddComponent<ElectroResourcesContainer>();
        World.Levels(electroContainer);
        Set(electroContainer, "maxResLevelY", 1f);
        Fill(electroContainer);
        World.Popup<ElectroWorldSpaceCanvas>(electro.transform, "Description/electroContainer", c => c.HandleButtonPress);
        World.Entity(electro, GameplayEntity.EntityType.AllwaysSelectable);

        // The power plant stands raised right of the shelter; its two doors are the way in and out.
        var plant = World.Area("Powerplant", null, 36f, up, 14f, 4f, "powerplant").gameObject;
        var leftDoor = World.Node("PowerplantEnter_Left", null, 30f, up, Node.Type.PowerplantEnter);
        var rightDoor = World.Node("PowerplantEnter_Right", null, 42f, up, Node.Type.PowerplantEnter, false);
        var terminals = new[]
        {
            World.Node("Terminal_0", plant.transform, -2f, 0, Node.Type.PowerplantTerminal),
            World.Node("Terminal_1", plant.transform, 2f, 0, Node.Type.PowerplantTerminal, false),
        };
        Fill(Set(plant.AddComponent<Powerplant>(), "repairElectroCost", 5));
        var curtain = Obj("Curtain", plant.transform, 0, 0).AddComponent<PowerplantCurtain>();
        Set(curtain, "curtainMaxY", 2f);
        Set(curtain, "curtainMoveSpeed", 1f);
        World.Glitch(plant.transform);
        World.Popup<PowerplantWorldSpaceCanvas>(plant.transform, "Description/powerplant", c => c.HandleButtonPress);
        World.Entity(plant, GameplayEntity.EntityType.SelectableOnlyWhenBroken);

        // The fridge starts after the power plant has reported power, so it does not start spoiling at load.
        var fridge = Obj("Fridge", null, -9f, y);
        World.Node("Dump", fridge.transform, 0, 0, Node.Type.FoodDump);
        World.Node("Take", fridge.transform, 1.5f, 0, Node.Type.FoodRecive, false);
        var food = fridge.AddComponent<FoodResourcesContainer>();
        World.Levels(food);
        Fill(Set(food, "bloodImage", Obj<Animator>("Blood", fridge.transform).gameObject));
        World.Glitch(fridge.transform);
        World.Popup<FoodWorldSpaceCanvas>(fridge.transform, "Description/fridge", c => c.HandleButtonPress);
        World.Entity(fridge, GameplayEntity.EntityType.AllwaysSelectable);

        // Weather station and the monolith that rises beside it.
        var station = Obj("WeatherStation", null, 48f, y);
        var weather = station.AddComponent<WeatherStation>();
        World.Levels(weather);
        Set(weather, "windSpeedSunny", 0.3f);
        Set(weather, "windSpeedSnowy", 0.6f);
        Set(weather, "windSpeedSnowyFog", 0.7f);
        Set(weather, "windSpeedStorm", 1f);
        Fill(weather);
        World.Glitch(station.transform);
        var stationCanvas = World.Popup<WeatherStationWorldSpaceCanvas>(station.transform, "Description/weatherStation", c => c.HandleButtonPress);
        var days = World.Rect(Obj("Days", stationCanvas.transform));
        var day = World.Rect(Obj("Day", Obj("Prefabs", station.transform, 0, 0, false).transform)); // the popup's template
        Obj<TextMeshProUGUI>("Temperature", day.transform);
        Obj<Image>("Back", day.transform);
        Obj<Image>("Icon", day.transform);
        Set(stationCanvas, "daysContainer", days.gameObject);
        Set(stationCanvas, "daysPrefab", day.gameObject);
        World.Entity(station, GameplayEntity.EntityType.AllwaysSelectable);
        Obj("WeatherStationLight", null, 48f, y + 2f).AddComponent<SpriteRenderer>().gameObject.AddComponent<WeatherStationLight>();

        var monolith = Obj("Monolith", null, 53f, y);
        var game = monolith.AddComponent<MonolithGame>();
        Set(game, "monolithObject", Obj<SpriteRenderer>("Rock", monolith.transform, 0, -6f).gameObject);
        Set(game, "minMonolithPosY", -6f);
        Set(game, "coverPosEnd", new Vector3(0, 3f, 0));
        var scanner = Obj<Animator>("ScannerLight", monolith.transform);
        Set(game, "scannerLight", scanner.gameObject);
        Set(game, "scannerLightAnim", scanner);
        Set(game, "weatherStationObject", station);
        Set(game, "minWeatherStationPosY", y);
        Set(game, "maxWeatherStationPosY", y + 3f);
        Set(game, "maxWeatherStationPosYMobile", y + 3f);
        Fill(game);
        var shaft = World.Rect(Obj("Shaft", monolith.transform));
        Set(shaft.gameObject.AddComponent<Monolith>(), "maxHeigth", 6f);

        for (int i = 0; i < 6; i++)
        {
            var heap = Obj("Wastes_" + i, null, 60f + 4f * i, y);
            World.Node("Node", heap.transform, 0, 0, Node.Type.Wastes);
            var w = heap.AddComponent<Wastes>();
            Set(w, "containerIndex", i);
            Set(w, "maxCapacity", 40);
            Set(w, "unlimitedResources", i == 5); // the farthest never runs out, as with the trees
            Fill(Set(w, "m_resourcesCount", 40));
        }

        // Managers.
        var waypoints = Obj<Waypoints>("Waypoints");
        waypoints.leftEnter = leftDoor;
        waypoints.rightEnter = rightDoor;
        waypoints.CapsuleQueue = capsuleQueue;
        Set(waypoints, "nodeGroup", new List<Waypoints.SubGroup>
        {
            new Waypoints.SubGroup { subGroup = new List<Node> { leftDoor, rightDoor, terminals[0], terminals[1] } },
        });
        Obj<GameManager>("GameManager");
        Obj<BreakManager>("BreakManager");
        Obj<StoryEventManager>("StoryEventManager");
        var glitches = Obj<StoryGlitchManager>("StoryGlitchManager");
        for (int i = 0; i < 10; i++)
        {
            var glitch = Obj<StoryGlitch>("StoryGlitch_" + i, glitches.transform, -70f + 14f * i, y + 2f);
            glitch.index = i;
            Set(glitch, "glitch", Obj<Animator>("Glitch", glitch.transform, 0, 0, false).gameObject);
            Fill(glitch);
        }

        // The crew: each colonist is hidden by its own Start until the save holds it.
        foreach (PlayerData.CharacterTypes type in Enum.GetValues(typeof(PlayerData.CharacterTypes)))
        {
            World.Colonist(type, GamePlayerSettings.MarkSpawnPointPosX, y);
        }
    }

    /// <summary>Small builders for the repeated parts of the world.</summary>
    static class World
    {
        public static Node Node(string name, Transform parent, float x, float y, Node.Type type, bool queueOnLeft = true)
        {
            var node = Obj<Node>(name, parent, x, y);
            node.nodeType = type;
            return Set(node, "queueOnLeft", queueOnLeft);
        }

        /// <summary>A trigger box of the given size, tagged so the colonists' triggers know it.</summary>
        public static BoxCollider2D Area(string name, Transform parent, float x, float y, float width, float height, string tag)
        {
            var box = Obj<BoxCollider2D>(name, parent, x, y);
            box.isTrigger = true;
            box.size = new Vector2(width, height);
            box.offset = new Vector2(0, height / 2f);
            box.gameObject.tag = tag;
            return box;
        }

        /// <summary>The area in which a fully glitched colonist infects the device it belongs to.</summary>
        public static void Glitch(Transform device)
        {
            Fill(Area("GlitchArea", device, 0, 0, 4f, 3f, "Untagged").gameObject.AddComponent<GlitchActivator>(), 1);
        }

        public static RectTransform Rect(GameObject go)
        {
            return go.AddComponent<RectTransform>();
        }

        /// <summary>Reports the pointer over this part of a popup to the popup.</summary>
        public static void Hover(GameObject part, SelectableButton.Element element)
        {
            Set(part.AddComponent<SelectableButton>(), "element", element);
        }

        public static Button ButtonTo(string name, Transform parent, UnityAction onClick)
        {
            var button = Obj<Button>(name, parent);
            World.Rect(button.gameObject);
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>Capacities and costs a level (four levels: one sprite each from Fill).</summary>
        public static void Levels(MonoBehaviour container)
        {
            Set(container, "maxCapacityOnLevel", new[] { 20, 30, 40, 50 });
            Set(container, "repairElectroCost", new[] { 2, 3, 4, 5 });
            Set(container, "nextUpgradeElectroCost", new[] { 5, 10, 15, 0 });
        }

        /// <summary>
        /// The clickable sprite (Selector, at the object's origin: the popups move it back to 0) and
        /// its world-space popup: Selector/Canvas with the pointer-over forwarder and, when the popup
        /// has an action, Canvas/Buttons/Action wired to it and the action's cost beside it.
        /// </summary>
        public static T Popup<T>(Transform owner, string hint, Func<T, UnityAction> action) where T : ASelectableCanvas
        {
            var selector = Obj("Selector", owner);
            selector.AddComponent<SpriteRenderer>();
            selector.AddComponent<SpriteSelector>();
            var canvasObject = Obj("Canvas", selector.transform, 0, 2.5f);
            canvasObject.AddComponent<Canvas>();
            canvasObject.AddComponent<Animator>();
            Rect(canvasObject);
            Hover(canvasObject, SelectableButton.Element.Canvas);
            T canvas = null;
            if (action != null)
            {
                var section = Rect(Obj("Buttons", canvasObject.transform));
                Hover(ButtonTo("Action", section.transform, () => action(canvas)()).gameObject, SelectableButton.Element.ActionButton);
                Set(canvas = canvasObject.AddComponent<T>(), "buttonSection", section.gameObject);
                Set(canvas, "actionCostMesh", Text("actionCostMesh", section.transform)); // hidden with the buttons
            }
            else
            {
                canvas = canvasObject.AddComponent<T>();
            }
            if (hint != null)
            {
                Set(canvas, "hintLanguageKey", hint);
            }
            return canvas;
        }

        public static void Entity(GameObject owner, GameplayEntity.EntityType type)
        {
            Set(owner.AddComponent<GameplayEntity>(), "m_Type", type);
            foreach (var canvas in owner.GetComponentsInChildren<ASelectableCanvas>(true))
            {
                Fill(canvas);
            }
        }

        /// <summary>
        /// A colonist: the Player with its look (mesh, Spine skeleton, AnimationController), its three
        /// need controllers, glitch and footsteps, a trigger box tagged "Player", and its popup.
        /// </summary>
        public static Player Colonist(PlayerData.CharacterTypes type, float x, float y)
        {
            var go = Obj("Player_" + type, null, x, y);
            go.tag = "Player";
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(1.4f, 2.1f);
            box.offset = new Vector2(0, 1f);
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            var skeleton = go.AddComponent<SkeletonAnimation>();
            var player = go.AddComponent<Player>();
            player.type = type;
            Set(player, "mouseCollider", box);
            go.AddComponent<AnimationController>().skeletonAnimation = skeleton;
            go.AddComponent<EatLevelController>();
            go.AddComponent<LifeLevelController>();
            go.AddComponent<TemperatureLevelController>();
            Fill(go.AddComponent<GlitchController>());
            Fill(Set(go.AddComponent<Footstep>(), "stepsCount", 4));

            // The popup: alive panel with the work and learn sections, dead panel, fly-away panel.
            var selector = Obj<SpriteSelector>("Selector", go.transform).transform;
            var canvasObject = Obj("Canvas", selector, 0, 2.5f);
            canvasObject.AddComponent<Canvas>();
            canvasObject.AddComponent<Animator>();
            Rect(canvasObject);
            Hover(canvasObject, SelectableButton.Element.Canvas);
            var popup = canvasObject.AddComponent<PlayerWorldSpaceCanvas>();
            var c = canvasObject.transform;

            var alive = Obj("Alive", c);
            var work = Obj("Work", alive.transform);
            Hover(work, SelectableButton.Element.Work);
            var workSection = Obj("WorkSection", alive.transform, 0, 0, false);
            var learn = Obj("Learn", alive.transform);
            Hover(learn, SelectableButton.Element.Learn);
            var learnSection = Obj("LearnSection", alive.transform, 0, 0, false);
            var workButtons = new[]
            {
                ButtonTo("WorkWood", workSection.transform, popup.WorkWood).gameObject,
                ButtonTo("WorkFood", workSection.transform, popup.WorkFood).gameObject,
                ButtonTo("WorkElectro", workSection.transform, popup.WorkElectro).gameObject,
                ButtonTo("WorkBattery", workSection.transform, popup.WorkBattery).gameObject,
            };
            var learnButtons = new[]
            {
                ButtonTo("LearnWood", learnSection.transform, popup.LearnWood).gameObject,
                ButtonTo("LearnFood", learnSection.transform, popup.LearnFood).gameObject,
                ButtonTo("LearnElectro", learnSection.transform, popup.LearnElectro).gameObject,
                ButtonTo("LearnBattery", learnSection.transform, popup.LearnBattery).gameObject,
                learn,
            };
            var firstAlive = ButtonTo("Eat", alive.transform, popup.Eat);
            ButtonTo("Rest", alive.transform, popup.Rest);
            ButtonTo("Wait", alive.transform, popup.Wait);
            ButtonTo("Kill", alive.transform, popup.Kill);

            var dead = Rect(Obj("Dead", c)).gameObject;
            var firstDead = ButtonTo("Bury", dead.transform, popup.BurryBody);
            ButtonTo("Fridge", dead.transform, popup.EatBody);
            var revive = ButtonTo("Revive", dead.transform, popup.Revive);
            var flyAway = Obj("FlyAway", c);
            var firstFlyAway = ButtonTo("FlyAway", flyAway.transform, popup.FlyAway);

            Set(popup, "player", player);
            Set(popup, "alivePanel", alive);
            Set(popup, "deadPanel", dead);
            Set(popup, "flyAwayPanel", flyAway);
            Set(popup, "workSection", workSection);
            Set(popup, "learnSection", learnSection);
            Set(popup, "learnBatteryButton", learnButtons[3]);
            Set(popup, "reviveButton", revive.gameObject);
            Set(popup, "deadBgSurvival", Obj("BgSurvival", dead.transform));
            Set(popup, "deadBgStory", Obj("BgStory", dead.transform));
            Set(popup, "workButton", workButtons);
            Set(popup, "learnButton", learnButtons);
            Set(popup, "workButtonPosition", Array.ConvertAll(workButtons, b => b.GetComponent<RectTransform>()));
            Set(popup, "aliveFirstToSelect", firstAlive);
            Set(popup, "flyAwayFirstToSelect", firstFlyAway);
            Set(popup, "deadFirstToSelect", firstDead);
            Fill(popup);
            Set(go.AddComponent<GameplayEntity>(), "m_Type", GameplayEntity.EntityType.AllwaysSelectable);
            return player;
        }
    }
}
