/*
 * Plays the crew's life cycle through the game's own popups and Player fields. A test puts
 * colonists in a state by setting RestLevel, EatLevel or BodyTemp directly, waits real seconds
 * with Host.Wait, and reads what the game did. OpenPopup zooms to a colonist and opens its popup.
 * KillThroughPopup builds on it with the kill and its confirmation, and later steps use the dead
 * colonist's popup for bury, fridge and revive. Game-over and ending tests follow scene changes
 * with SceneManager and check the saves, preferences and achievements that result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Needs, bad condition, death and the dead colonist's popup, revive, game over and the fly-away
/// ending.
/// </summary>
public class NeedsTests : GameTest
{
    /// <summary>Zooms in on the colonist through the roster and opens its popup.</summary>
    static void OpenPopup(string name)
    {
        // Accepts a failed roster click when the camera is already zoomed in, so a second popup
        // can be opened in the same zoom.
        Assert.True(Host.Click("GameUi/CharactersPanel/Container/" + name) || GameCamera.Instance.IsZoomIn);
        Assert.True(Host.Click("Player_" + name + "/Selector"));
    }

    /// <summary>
    /// Kills through the Alive section's Kill button and the confirmation popup, then checks the
    /// colonist is dead.
    /// </summary>
    static void KillThroughPopup(string name)
    {
        OpenPopup(name);
        Assert.True(Host.Click("Player_" + name + "/Selector/Canvas/Alive/Kill"));
        Assert.True(Host.Click("GameUi/KillPopup/Yes"));
        Assert.True(Colonist(name).isDead);
    }

    [Fact]
    public void NeedsDrainWithTimeAndColdByDifficultyAndStarvationOrExhaustionKills()
    {
        SkipTutorial();
        StartStory("Hard");
        Assert.True(Host.Click("GameUi/TopBar/FastForwardButton"));
        Host.Wait(5); // the wood cutters are out in the snow, John works in the shelter
        Player jacob = Colonist("Jacob"), kate = Colonist("Kate"), john = Colonist("John");
        float jacobTemp = jacob.BodyTemp;
        // Starts the measured needs from full so each drain can be read as one minus the level.
        jacob.RestLevel = kate.RestLevel = john.EatLevel = 1;
        // Kate's body is frozen and John's is warm. Kate's rest should drain at the full rate and
        // John's body should follow the shelter's heat.
        kate.BodyTemp = 0;
        john.BodyTemp = 0.95f;
        Host.Wait(5);

        // One need step every three frames, 4 game minutes a second: Hard's full rate when frozen,
        // 0.3 of it when warm.
        float full = GamePlayerSettings.GetTiredSpeed * TimeSettings.FastGameSpeed * 5 / 3f, hunger = GamePlayerSettings.GetHungrySpeed * TimeSettings.FastGameSpeed * 5 / 3f;
        Assert.InRange(1 - kate.RestLevel, full * 0.95f, full * 1.05f);
        // Jacob's body was not forced cold, so his rest drains at about 0.3 of the full rate,
        // within 0.28 to 0.32.
        Assert.InRange(1 - jacob.RestLevel, full * 0.28f, full * 0.32f);
        Assert.InRange(1 - john.EatLevel, hunger * 0.95f, hunger * 1.05f);
        Assert.True(jacob.BodyTemp < jacobTemp);
        // Inside, John's body temperature settles at the shelter's average heat, to three
        // decimals.
        Assert.Equal(GameManager.AvarageShelterHeat, john.BodyTemp, 3);
        Assert.Equal(0, john.SymmetryLevel);

        // At half food John's symmetry starts to rise. Kate starves and Jacob dies of exhaustion
        // within one second, and John lives.
        john.EatLevel = 0.5f;
        kate.EatLevel = 0.001f;
        jacob.RestLevel = 0.0001f;
        Host.Wait(1);
        Assert.True(john.SymmetryLevel > 0);
        Assert.True(kate.isDead && jacob.isDead && !john.isDead);
        // A dead colonist's roster button is hidden.
        Assert.False(SceneKit.Find("GameUi/CharactersPanel/Container/Kate").activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void OutsideTheBodyCoolsAsMuchPerGameMinuteAtEitherSpeed()
    {
        SkipTutorial();
        StartSurvival();
        Player jacob = Colonist("Jacob");
        Assert.True(Until(() => jacob.transform.position.x < -30f)); // on his way to the trees
        OpenPopup("Jacob");
        // Wait holds Jacob still outside, so his body keeps cooling in one place.
        Assert.True(Host.Click("Player_Jacob/Selector/Canvas/Alive/Wait"));
        // Resets his body to full and returns how far it falls in that many real seconds.
        float Cooling(float seconds)
        {
            jacob.BodyTemp = 1;
            Host.Wait(seconds);
            return 1 - jacob.BodyTemp;
        }
        float normal = Cooling(20); // 20 game minutes
        Assert.True(Host.Click("GameUi/TopBar/FastForwardButton"));
        // Fast-forward covers the same 20 game minutes in fewer seconds. The ratio of the two
        // drops must lie between 0.8 and 1.25, which is within a quarter either way.
        Assert.InRange(Cooling(20f / TimeSettings.FastGameSpeed) / normal, 0.8f, 1.25f);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BadConditionShowsTheAvatarAndTheTutorialStepUntilItRecovers()
    {
        SkipTutorial();
        // Leaves only the bad-condition step unseen, so it is the only one that can appear.
        TutorialManager.LearnBadCondition = false;
        StartSurvival();
        Host.Wait(1);
        var avatar = SceneKit.Find("GameUi/CharactersPanel/Container/John/Avatar").GetComponent<Animator>();
        // Rest at 0.5 counts as bad condition. The avatar switches animation and the tutorial
        // opens at its step.
        Colonist("John").RestLevel = 0.5f;
        Host.Wait(1);
        Assert.True(avatar.GetCurrentAnimatorStateInfo(0).IsName("badConditionAvatar"));
        Assert.Equal(TutorialManager.Step.BadCondition, Object.FindObjectOfType<TutorialManager>().currentStep);
        Assert.True(SceneKit.Find("GameUi/TutorialPopup").activeInHierarchy);
        Assert.True(Host.Click("GameUi/TutorialPopup/Close"));

        // Back at full rest, the avatar returns to Idle.
        Colonist("John").RestLevel = 1;
        Host.Wait(1);
        Assert.True(avatar.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void DeadColonistsAreBuriedByNameOrPutInTheFridge()
    {
        SkipTutorial();
        StartSurvival();
        Host.Wait(1);
        KillThroughPopup("Kate");
        Assert.True(Unlocked(GameServicesManager.AchievementsID.thereWillBeBlood));

        // Burying the dead Kate fills the first grave. Its stone shows her name, and hovering it
        // repeats the name in the hint panel.
        OpenPopup("Kate");
        Assert.True(Host.Click("Player_Kate/Selector/Canvas/Dead/Bury"));
        Host.Wait(2);
        Assert.True(Unlocked(GameServicesManager.AchievementsID.undertaker));
        Assert.True(SceneKit.Find("Grave_0/Stone").activeSelf);
        Assert.True(Host.Hover("Grave_0/Stone/Selector", true));
        // Host.Screen lists visible text as "path: text", which is what the Contains checks match.
        string screen = Host.Screen();
        Assert.Contains("Grave_0/Stone/Selector/Canvas/nameMesh: Kate", screen);
        Assert.Contains("GameUi/HintPanel/Fit/Text: Kate", screen);

        KillThroughPopup("John");
        var fridge = GameManager.FoodContainer;
        // The fridge has room, so putting John in it fills it to its current capacity.
        Assert.True(fridge.ResourcesCount < fridge.MaxCapacityOnCurrentLevel);
        OpenPopup("John");
        Assert.True(Host.Click("Player_John/Selector/Canvas/Dead/Fridge"));
        Assert.Equal(fridge.MaxCapacityOnCurrentLevel, fridge.ResourcesCount);
        Assert.True(Unlocked(GameServicesManager.AchievementsID.bonAppetit));

        // The grave's name is checked in the save data after a save and reload.
        SaveManager.Instance.SaveGame();
        SaveManager.Instance.LoadGame(true);
        Assert.Equal("Kate", SaveManager.Instance.SaveData.gameData.Grave[0].name);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ReviveIsRefusedWithoutDiamondsAndWithTheTestsOwnDiamondsTheColonistLivesAndHungers()
    {
        SkipTutorial();
        StartSurvival();
        Host.Wait(1);
        KillThroughPopup("Kate");
        OpenPopup("Kate");
        // With no diamonds, Yes on the revive popup leaves Kate dead.
        Assert.True(Host.Click("Player_Kate/Selector/Canvas/Dead/Revive"));
        Assert.True(Host.Click("GameUi/RevivePopup/Yes"));
        Assert.True(Colonist("Kate").isDead);

        // Exactly the revive price, so a successful revive leaves 0 diamonds.
        IAPManager.Instance.diamondsNumber = PlayerWorldSpaceCanvas.REVIVE_COST;
        OpenPopup("Kate");
        Assert.True(Host.Click("Player_Kate/Selector/Canvas/Dead/Revive"));
        Assert.True(Host.Click("GameUi/RevivePopup/Yes"));
        var kate = Colonist("Kate");
        Assert.False(kate.isDead);
        Assert.Equal(0, IAPManager.Instance.diamondsNumber);
        Host.Wait(2);
        // Once revived, her food and rest drain again.
        Assert.True(kate.EatLevel < 1 && kate.RestLevel < 1);
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GameOverFourSecondsAfterTheLastColonistDies(bool survival)
    {
        SkipTutorial();
        PlayerPrefs.SetInt("lastSurvival", 5); // an earlier run's days
        PlayerPrefs.SetInt("bestSurvival", 1);
        if (survival) StartSurvival(); else StartStory();
        Host.Wait(1);
        SaveManager.Instance.SaveGame(); // as the daily autosave does
        foreach (var name in new[] { "Jacob", "John", "Juliett", "Kate" })
        {
            KillThroughPopup(name);
        }
        // At 3.5 seconds after the last death the game scene is still active. A second later the
        // run's save is gone and the game-over scene is up.
        Host.Wait(3.5f);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Host.Wait(1);
        Assert.False(survival ? SaveManager.Instance.IsSurvivalGameSaved() : SaveManager.Instance.IsStoryGameSaved()); // the menu starts a new game
        if (!survival)
        {
            Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        }
        else
        {
            Assert.Equal("GameOverSurvival", SceneManager.GetActiveScene().name);
            string screen = Host.Screen();
            // Day 1 of the run ends with no whole day lived.
            Assert.Contains("GameOverUi/Score: 0\n  GameOverUi/Days: Cutscenes/days", screen);
            // The stored best of 1 stays, since this run's 0 days does not beat it.
            Assert.Contains("GameOverUi/BestScore: 1\n  GameOverUi/BestDays: Cutscenes/oneDay", screen);
            // The survival game-over screen shows a screenshot sprite.
            Assert.NotNull(SceneKit.Find("GameOverUi/Screenshot").GetComponent<UnityEngine.UI.Image>().sprite);
        }
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void OnceTheShipIsRepairedTheLivingCrewFliesAway()
    {
        SkipTutorial();
        StartStory();
        Assert.True(Host.Click("GameUi/TopBar/FastForwardButton"));
        // Kate dies first, so three colonists are left to fly away.
        KillThroughPopup("Kate");
        var end = SceneKit.Find("ModuleEnd").GetComponent<SpriteRenderer>();
        // ModuleEnd has no sprite until the ship's modules are repaired.
        Assert.Null(end.sprite);
        for (int i = 0; i < 3; i++)
        {
            Assert.True(Host.Click("Module_" + i + "/Body/Canvas/Repair"));
        }
        // The three module repairs use up all the electro.
        Assert.Equal(0, GameManager.ElectroContainer.ResourcesCount);
        Host.Wait(35); // repaired after 25 s, then the modules slide away
        Assert.True(GameManager.ModulesRepaired);
        Assert.False(Shown("Module_2/Body")); // slid away
        Assert.NotNull(end.sprite);
        // Repair brings the ShipReady notification, and each living colonist's popup offers
        // FlyAway.
        Assert.Contains(NotificationManager.Type.ShipReady, Object.FindObjectOfType<NotificationManager>().activeNotifications);
        foreach (var name in new[] { "Jacob", "John", "Juliett" })
        {
            OpenPopup(name);
            Assert.True(Host.Click("Player_" + name + "/Selector/Canvas/FlyAway/FlyAway"));
        }
        Colonist("John").EatLevel = 0; // from now on nobody dies of needs
        Host.Wait(1);
        Assert.False(Colonist("John").isDead);
        // About twenty seconds after the crew boards, the Outro scene is active and the sundayTrip
        // achievement is unlocked.
        Host.Wait(19);
        Assert.Equal("Outro", SceneManager.GetActiveScene().name);
        Assert.True(Unlocked(GameServicesManager.AchievementsID.sundayTrip));
        Assert.Empty(EngineHost.Errors);
    }
}
