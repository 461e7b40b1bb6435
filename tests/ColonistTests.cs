using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Colonists take orders and work: orders given through a colonist's popup, the walk
/// and the queues, each job's loop, and the orders that the code refuses or redirects.
/// </summary>
public class ColonistTests : GameTest
{
    /// <summary>A new survival run (Jacob, John, Juliett and Kate at work) at fast-forward.</summary>
    public ColonistTests()
    {
        SkipTutorial();
        StartSurvival();
        // Click returns whether the path was found and clicked, so a missing button fails here
        // rather than leaving later timings at normal speed.
        Assert.True(Host.Click("GameUi/TopBar/FastForwardButton"));
    }

    /// <summary>Runs frames while the condition holds and sums what count gained (its losses, e.g. burning, left out).</summary>
    static int Gained(Func<int> count, Func<bool> condition)
    {
        // The condition is checked before every frame, so a condition already false gives 0. The
        // 3600-frame cap ends a loop whose condition never turns false.
        int gained = 0;
        for (int i = 0; i < 3600 && condition(); i++)
        {
            int before = count();
            Host.Frame();
            // Only rises are summed. For counts of 10, 12, 11 and 13 over three frames, the gain
            // is 2 + 0 + 2 = 4, and the drop to 11 is ignored.
            gained += Math.Max(0, count() - before);
        }
        return gained;
    }

    static string Parent(Node node)
    {
        // Work nodes sit under the object they belong to, so this names the object, such as
        // Tree_7. A node with no parent gives its own name, and a null node gives null.
        return node == null ? null : node.transform.parent == null ? node.name : node.transform.parent.name;
    }

    [Fact]
    public void ColonistsQueueAtTheNearestTreeAndHoldStillWhilePausedOrInspected()
    {
        Player jacob = Colonist("Jacob"), kate = Colonist("Kate"), juliett = Colonist("Juliett");
        // One second lets the colonists start moving, so a position that holds still afterwards
        // shows the pause and not a standstill at start.
        Host.Wait(1);
        Assert.True(Host.Click("GameUi/TopBar/PauseButton"));
        float x = juliett.transform.position.x;
        Host.Wait(1);
        Assert.Equal(x, juliett.transform.position.x);
        Assert.True(Host.Click("GameUi/TopBar/PauseButton"));
        Assert.True(Host.Click("GameUi/CharactersPanel/Container/Juliett"));
        Assert.True(Host.Click("Player_Juliett/Selector"));
        x = juliett.transform.position.x;
        Host.Wait(1);
        Assert.Equal(x, juliett.transform.position.x);
        const string popup = "Player_Juliett/Selector/Canvas";
        Host.Hover("Player_Juliett/Selector", false); // the pointer goes over the popup, into Work and off
        Host.Hover(popup, true);
        Host.Hover(popup + "/Alive/Work", true);
        Host.Hover(popup + "/Alive/Work", false);
        Host.Hover(popup, false);
        Host.Wait(1);
        // Leaving both the selector and the popup must close the popup without giving an order.
        Assert.False(Shown(popup));

        Assert.True(Until(() => jacob.woodCount > 0));
        Node tree = jacob.TargetNode;
        Assert.Equal("Tree_7", Parent(tree));
        // Kate waits behind Jacob in the tree's queue, one queue space to the left of the node.
        Assert.Equal(new[] { jacob, kate }, tree.queuePlayers);
        Assert.Equal(tree.NodePos.x - GamePlayerSettings.PlayerQueueSpace, kate.transform.position.x, 2);
        Host.Wait(5);
        // Five more seconds in the queue still leave Kate with no wood, so only the colonist at
        // the head of the queue chops.
        Assert.Equal(0f, kate.woodCount);
        Assert.Equal("Wastes_0", Parent(juliett.TargetNode));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ChopWoodFillsTheLoadAtATreeAndDeliversItToTheWoodContainer()
    {
        Player jacob = Colonist("Jacob");
        Order("Jacob", "WorkWood");
        var tree = SceneKit.Find("Tree_7").GetComponent<Tree>();
        var sprite = SceneKit.Find("Tree_7/containerImage").GetComponent<SpriteRenderer>();
        // The tree's sprite is kept before work starts, so the change after the wood is taken can
        // be checked.
        Sprite full = sprite.sprite;
        Assert.True(Until(() => jacob.CurrentAction == Player.Action.DumpWood));
        Assert.Equal(7f, jacob.woodCount);
        Assert.Equal(23, tree.ResourcesCount);
        Assert.NotSame(full, sprite.sprite);
        Assert.Equal("WoodContainer", Parent(jacob.TargetNode));
        // Losses are left out, so burning during the delivery cannot hide any of the 7 units
        // carried in.
        Assert.Equal(7, Gained(() => GameManager.WoodContainer.ResourcesCount, () => jacob.CurrentAction == Player.Action.DumpWood));
        Assert.Equal(Player.Action.WorkWood, jacob.CurrentAction);
        Assert.Equal(0f, jacob.woodCount);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void GrowFoodWorksAtTheLabWhileItIsWholeAndDeliversToTheFridge()
    {
        Player john = Colonist("John");
        Order("John", "WorkFood");
        Assert.True(Until(() => john.foodCount > 0));
        Assert.Equal("LabTerminal", Parent(john.TargetNode));
        Assert.True(Plays("Plants", "showPlants"));
        // A broken lab terminal halts growing: John's load stays the same over 3 seconds and grows
        // again once the terminal is whole.
        GameManager.LabTerminal.IsBroken = true;
        float load = john.foodCount;
        Host.Wait(3);
        Assert.Equal(load, john.foodCount);
        GameManager.LabTerminal.IsBroken = false;
        Assert.True(Until(() => john.CurrentAction == Player.Action.DumpFood));
        Assert.Equal(3f, john.foodCount);
        Assert.Equal(3, Gained(() => GameManager.FoodContainer.ResourcesCount, () => john.CurrentAction == Player.Action.DumpFood));
        Assert.Equal(Player.Action.WorkFood, john.CurrentAction);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CollectScrapTakesAHeapsStockToTheElectroContainer()
    {
        Player juliett = Colonist("Juliett");
        Order("Juliett", "WorkElectro");
        var heap = SceneKit.Find("Wastes_0").GetComponent<Wastes>();
        Assert.True(Until(() => juliett.CurrentAction == Player.Action.DumpElectro));
        Assert.Equal(4f, juliett.electroCount);
        Assert.Equal(36, heap.ResourcesCount);
        Assert.Equal("ElectroContainer", Parent(juliett.TargetNode));
        Assert.Equal(4, Gained(() => GameManager.ElectroContainer.ResourcesCount, () => juliett.CurrentAction == Player.Action.DumpElectro));
        Assert.Equal(Player.Action.WorkElectro, juliett.CurrentAction);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EmptiedTreesAndHeapsLeaveTheFarthestOfEachForWork()
    {
        // With every tree and heap emptied, the targets fall back to Tree_0 and Wastes_5.
        Array.ForEach(Object.FindObjectsOfType<Tree>(), t => t.ResourcesCount = 0);
        Array.ForEach(Object.FindObjectsOfType<Wastes>(), w => w.ResourcesCount = 0);
        Order("Jacob", "WorkWood");
        Order("Juliett", "WorkElectro");
        Assert.Equal("Tree_0", Parent(Colonist("Jacob").TargetNode));
        Assert.Equal("Wastes_5", Parent(Colonist("Juliett").TargetNode));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BatteryWorkGoesInAndOutThroughThePlantsDoorChargesAndRepairsTheBrokenPlantForFree()
    {
        Player kate = Colonist("Kate");
        kate.BatterySkill = 0.5f; // as if learned: the work button shows from 0.2
        Order("Kate", "WorkBattery");
        // From outside, the target is the plant's door and the terminal is queued as nextNode.
        Assert.Equal("PowerplantEnter_Left", kate.TargetNode.name);
        Assert.Equal("Terminal_0", kate.nextNode.name);
        Assert.True(Until(() => kate.doingAction));
        Assert.Equal("Terminal_0", kate.TargetNode.name);
        // Inside the plant, a working colonist stands 4 units above the base height.
        Assert.Equal(GamePlayerSettings.BasePlayerPosY + 4f, kate.transform.position.y, 2);
        var battery = GameManager.BatteryContainer;
        float charge = battery.ResourcesCount;
        // The wait is divided by FastGameSpeed because the run is at fast-forward, and it is
        // expected to add exactly one charge unit (to 3 decimals).
        Host.Wait(GamePlayerSettings.WorkBatterySpeed / TimeSettings.FastGameSpeed * 2.5f);
        Assert.Equal(charge + 1f, battery.ResourcesCount, 3);

        var plant = GameManager.Powerplant;
        plant.IsBroken = true;
        int electro = GameManager.ElectroContainer.ResourcesCount;
        Assert.True(Until(() => plant.isRepairing));
        // The check is >= and not equal because other colonists may deliver scrap meanwhile, but
        // the repair itself must take none.
        Assert.True(GameManager.ElectroContainer.ResourcesCount >= electro);
        Assert.True(Until(() => !plant.IsBroken));

        // A second walker to the same door keeps its own target when Kate leaves through it.
        Player jacob = Colonist("Jacob");
        jacob.BatterySkill = 0.5f;
        Order("Jacob", "WorkBattery");
        Order("Kate", "WorkWood");
        // Kate leaves by the same door first, with the tree queued next, while Jacob heads for
        // that same door.
        Assert.Equal("PowerplantEnter_Left", kate.TargetNode.name);
        Assert.Equal("Tree_7", Parent(kate.nextNode));
        Assert.True(Until(() => Parent(kate.TargetNode) == "Tree_7" && kate.transform.position.y == GamePlayerSettings.BasePlayerPosY));
        Assert.True(Until(() => jacob.doingAction && jacob.TargetNode.name == "Terminal_0"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LearningTheLastSkillToOneUnlocksScholarAndGoesBackToWork()
    {
        Player kate = Colonist("Kate");
        // With the other three skills at 1, battery is the last skill below 1.
        kate.WoodSkill = kate.FoodSkill = kate.ElectroSkill = 1f;
        kate.BatterySkill = 0.98f;
        Order("Kate", "LearnBattery");
        Assert.Equal("LearnTerminal", Parent(kate.TargetNode));
        Assert.True(Until(() => kate.CurrentAction == Player.Action.WorkBattery));
        Assert.Equal(1f, kate.BatterySkill);
        Assert.True(Unlocked(GameServicesManager.AchievementsID.scholar));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EatingTakesFoodFromTheFridgeUntilFullThenGoesBackToTheLastTask()
    {
        Player jacob = Colonist("Jacob");
        jacob.EatLevel = 0.8f;
        Order("Jacob", "Eat");
        Assert.Equal("Fridge", Parent(jacob.TargetNode));
        // The count is negated so that food taken from the fridge counts as a gain while
        // deliveries by others are ignored. Negating again gives -3, that is, three units eaten.
        int eaten = -Gained(() => -GameManager.FoodContainer.ResourcesCount, () => jacob.CurrentAction == Player.Action.Eat);
        Assert.Equal(-3, eaten);
        Assert.True(jacob.EatLevel >= 1f);
        // The colonist goes back to the last task, which here is wood.
        Assert.Equal(Player.Action.WorkWood, jacob.CurrentAction);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void RestClosesTheCapsuleHealsOpensAndLetsTheQueuedColonistIntoAFreedOne()
    {
        Player jacob = Colonist("Jacob"), john = Colonist("John");
        jacob.RestLevel = 0.5f;
        Order("Jacob", "Rest");
        Order("Kate", "Rest");
        Order("John", "Rest");
        var capsule = SceneKit.Find("Capsule_0").GetComponent<Capsule>();
        // Jacob and Kate each take a capsule, and John finds none free and is sent to the queue.
        Assert.Equal("Capsule_0", Parent(jacob.TargetNode));
        Assert.Equal("Capsule_1", Parent(Colonist("Kate").TargetNode));
        Assert.True(Until(() => jacob.isHealing));
        Assert.Equal("front_1", capsule.currentAnimNameFront);
        // The front animation moves from front_1 to front_2 while the capsule is closed for
        // healing.
        Assert.True(Until(() => capsule.currentAnimNameFront == "front_2"));
        Assert.Equal("CapsuleQueue", Parent(john.TargetNode));
        Assert.True(Until(() => jacob.CurrentAction != Player.Action.Rest, 90));
        Assert.Equal(1f, jacob.RestLevel);
        Assert.False(jacob.isHealing);
        Assert.Equal(Player.Action.WorkWood, jacob.CurrentAction);
        // When Jacob leaves, John moves from the queue into a capsule and starts healing.
        Assert.True(Until(() => john.isHealing && Parent(john.TargetNode).StartsWith("Capsule_")));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void WaitStandsStill()
    {
        Player juliett = Colonist("Juliett");
        Host.Wait(1);
        Order("Juliett", "Wait");
        // The Wait order clears the target node, so the colonist has nowhere to walk.
        Assert.Null(juliett.TargetNode);
        Vector3 at = juliett.transform.position;
        Host.Wait(3);
        Assert.Equal(at, juliett.transform.position);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheRosterShowsTheColonistsPresentAndJumpsTheCameraToOne()
    {
        Host.Wait(1);
        var shown = Object.FindObjectsOfType<PlayerButton>().Select(b => b.name).OrderBy(n => n);
        Assert.Equal(new[] { "Jacob", "John", "Juliett", "Kate" }, shown);
        Player kate = Colonist("Kate");
        // The colonist's position is read before the click, so the camera jump can be compared
        // with it.
        float x = kate.playerPosition.x;
        Assert.False(GameCamera.Instance.IsZoomIn);
        Assert.True(Host.Click("GameUi/CharactersPanel/Container/Kate"));
        Assert.True(GameCamera.Instance.IsZoomIn);
        // The camera centres 1.5 units to the right of the colonist, checked to one decimal.
        Assert.Equal(x + 1.5f, MoveCamera.Instance.transform.position.x, 1);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void OrdersTheCodeRedirects()
    {
        // WorkWood with a full load goes straight to delivery.
        Player jacob = Colonist("Jacob");
        // This waits until Jacob's load is full by itself, so that the WorkWood order meets a full
        // load.
        Assert.True(Until(() => jacob.CurrentAction == Player.Action.DumpWood));
        Order("Jacob", "WorkWood");
        Assert.Equal(Player.Action.DumpWood, jacob.CurrentAction);
        Assert.Equal("WoodContainer", Parent(jacob.TargetNode));
        // The delivery stops at the container's capacity (one unit may burn meanwhile).
        var wood = GameManager.WoodContainer;
        // One unit below capacity makes the delivery stop almost at once, and the range allows one
        // unit to burn meanwhile.
        wood.ResourcesCount = wood.MaxCapacityOnCurrentLevel - 1;
        Assert.True(Until(() => jacob.CurrentAction == Player.Action.WorkWood));
        Assert.InRange(wood.ResourcesCount, wood.MaxCapacityOnCurrentLevel - 2, wood.MaxCapacityOnCurrentLevel);

        // Rest with no working capsule waits in the capsule queue.
        Player juliett = Colonist("Juliett");
        // Breaking every capsule leaves none that works, so Juliett waits in the queue and does
        // not heal.
        foreach (var capsule in GameManager.Capsules)
        {
            capsule.IsBroken = true;
        }
        Order("Juliett", "Rest");
        Host.Wait(8);
        Assert.Equal("CapsuleQueue", Parent(juliett.TargetNode));
        Assert.False(juliett.isHealing);
        Assert.Empty(EngineHost.Errors);
    }
}
