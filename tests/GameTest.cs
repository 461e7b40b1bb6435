using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests: each test gets its own data folder and a fresh engine with the example's
/// scenes, and starts its game from the main menu through Host, as a user would.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly DirectoryInfo data = Directory.CreateTempSubdirectory();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", data.FullName);
        EngineHost.Reset();
        Scenes.Register();
        TutorialSeen(false);
        Host.Load("MainMenu");
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        data.Delete(true);
    }

    /// <summary>Marks every tutorial step as seen, so no tutorial page pauses the game.</summary>
    protected static void SkipTutorial()
    {
        TutorialSeen(true);
    }

    /// <summary>The tutorial remembers its steps in statics too, so each test sets them all.</summary>
    static void TutorialSeen(bool seen)
    {
        TutorialManager.LearnNavigation = TutorialManager.LearnResources = TutorialManager.LearnCharacter = seen;
        TutorialManager.LearnColdOutside = TutorialManager.LearnColdInside = TutorialManager.LearnBadCondition = seen;
        TutorialManager.LearnPowerplantBroken = TutorialManager.LearnObjectBroken = TutorialManager.LearnUpgrade = seen;
    }

    /// <summary>A new survival run from the main menu.</summary>
    protected static void StartSurvival()
    {
        Assert.True(Host.Click("MenuUi/MainPanel/Survival"));
    }

    /// <summary>
    /// A new story game of that difficulty from the main menu. Story mode sits behind the purchase
    /// check, so the test buys it with its own call to the billing stand-in.
    /// </summary>
    protected static void StartStory(string difficulty = "Medium")
    {
        IAPManager.Instance.storyPurchased = true;
        Assert.True(Host.Click("MenuUi/MainPanel/Story"));
        Assert.True(Host.Click("MenuUi/MenuNewGameView/" + difficulty));
    }

    /// <summary>Runs frames until done holds (true) or that many seconds passed (false).</summary>
    protected static bool Until(Func<bool> done, float seconds = 60f)
    {
        for (float s = 0; s < seconds && !done(); s += Host.Step)
        {
            Host.Frame();
        }
        return done();
    }

    /// <summary>The colonist of that name in the running scene.</summary>
    protected static Player Colonist(string name)
    {
        return SceneKit.Find("Player_" + name).GetComponent<Player>();
    }

    /// <summary>Jumps to the colonist with its roster button, opens its popup and clicks an order.</summary>
    protected static void Order(string name, string order)
    {
        string alive = "Player_" + name + "/Selector/Canvas/Alive/";
        Assert.True(Host.Click("GameUi/CharactersPanel/Container/" + name));
        Assert.True(Host.Click("Player_" + name + "/Selector"));
        foreach (var section in new[] { "Work", "Learn" })
        {
            if (order.StartsWith(section))
            {
                Assert.True(Host.Hover(alive + section, true));
                order = section + "Section/" + order;
            }
        }
        Assert.True(Host.Click(alive + order));
    }

    protected static bool Unlocked(GameServicesManager.AchievementsID id)
    {
        return GameServicesManager.Instance.unlockedAchievements.Contains(id);
    }

    protected static string Text(string path)
    {
        return SceneKit.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    protected static bool Shown(string path)
    {
        return SceneKit.Find(path) is GameObject go && go.activeInHierarchy;
    }

    /// <summary>Whether the animator at that path plays that state.</summary>
    protected static bool Plays(string path, string state)
    {
        return SceneKit.Find(path).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    protected static void Click(params string[] paths)
    {
        foreach (var path in paths)
        {
            Assert.True(Host.Click(path), path);
        }
    }
}
