using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The start: from the main menu, the Survival button begins a new run in the game scene.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void SurvivalButtonStartsANewRunAndTheClockRuns()
    {
        StartSurvival();

        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        var save = SaveManager.Instance.SaveData;
        Assert.True(save.gameData.survivalMode);
        var crew = Object.FindObjectsOfType<Player>().Where(p => !p.isDead).ToList();
        Assert.Equal(save.players.Keys.OrderBy(n => n), crew.Select(p => p.type.ToString()).OrderBy(n => n));
        Assert.All(crew, p => Assert.NotEqual(Player.Action.Wait, p.CurrentAction));

        float start = GameManager.GameTime;
        Host.Wait(2f);
        Assert.True(GameManager.GameTime > start);
        Assert.Empty(EngineHost.Errors);
    }
}
