using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The start (issue 5): from the main menu, the Survival button begins a new run in the game scene.
/// </summary>
public class StartTests
{
    [Fact]
    public void SurvivalButtonStartsANewRunAndTheClockRuns()
    {
        var data = Directory.CreateTempSubdirectory();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", data.FullName);
        try
        {
            EngineHost.Reset();
            Scenes.Register();
            Host.Load("MainMenu");

            Assert.True(Host.Click("MenuUi/MainPanel/Survival"));

            Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
            var save = SaveManager.Instance.SaveData;
            Assert.True(save.gameData.survivalMode);
            var crew = Object.FindObjectsOfType<Player>().Where(p => !p.isDead).Select(p => p.type.ToString()).OrderBy(n => n);
            Assert.Equal(save.players.Keys.OrderBy(n => n), crew);

            float start = GameManager.GameTime;
            Host.Wait(2f);
            Assert.True(GameManager.GameTime > start);
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
            data.Delete(true);
        }
    }
}
