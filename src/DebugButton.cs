/*
 * Debug handlers meant to be wired to UI buttons. They unlock survival, jump to the end scenes,
 * add resources, break objects, force the current day's weather, save, load, start a new game and
 * raise or dismiss notifications. Start destroys the whole game object, so these buttons are
 * removed as soon as the scene starts.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// DEBUG!! DEBUG!! DEBUG!!
/// </summary>
public class DebugButton : MonoBehaviour
{
    [SerializeField]
    private GameObject fpsPrefab;

    private GameObject fpsObject;

    private void Start()
    {
        // Destroys the object this script sits on, along with its children.
        Destroy(this.gameObject);
    }

    public void UnlockSurvival()
    {
        AppConfig.Instance.SetSurvivalUnlocked();
    }

    public void DebugEndGame()
    {
        SceneLoader.Instance.LoadSceneWithFader("Outro");
    }

    public void DebugGameOver()
    {
        SceneLoader.Instance.LoadSceneWithFader("GameOver");
    }

    public void DebugShowFPS()
    {
        // Acts as a toggle: it spawns the prefab when no FPSDisplay exists, and otherwise destroys
        // the instance stored in fpsObject.
        if (FindObjectOfType<FPSDisplay>() == null)
        {
            fpsObject = Instantiate(fpsPrefab, Vector3.zero, Quaternion.identity);
        }
        else
        {
            Destroy(fpsObject);
        }
    }

    public void AddWood()
    {
        // Each resource handler adds 10 to that container's count.
        GameManager.WoodContainer.ResourcesCount += 10;
    }

    public void AddFood()
    {
        GameManager.FoodContainer.ResourcesCount += 10;
    }

    public void AddElectro()
    {
        GameManager.ElectroContainer.ResourcesCount += 10;
    }

    public void NoPower()
    {
        // Flips the powerplant's broken state, so pressing twice restores it.
        GameManager.Powerplant.IsBroken = !GameManager.Powerplant.IsBroken;
    }

    public void BreakAll()
    {
        GameManager.WoodContainer.IsBroken = true;
        GameManager.FoodContainer.IsBroken = true;
        GameManager.LabTerminal.IsBroken = true;
        GameManager.WeatherStation.IsBroken = true;

        // Heaters and capsules are searched for in the scene at call time, so every one present at
        // that moment is broken.
        var allHeater = FindObjectsOfType<Heater>();
        for (int i = 0; i < allHeater.Length; i++)
        {
            allHeater[i].IsBroken = true;
        }

        var allCapsules = FindObjectsOfType<Capsule>();
        for (int i = 0; i < allCapsules.Length; i++)
        {
            allCapsules[i].IsBroken = true;
        }
    }

    public void Sunny()
    {
        // Overwrites all three entries, indices 0 to 2, of today's forecast type array, using
        // GameManager.Day as the forecast index.
        GameManager.WeatherStation.Forecast[GameManager.Day].type[0] = Weather.WeatherState.Sunny;
        GameManager.WeatherStation.Forecast[GameManager.Day].type[1] = Weather.WeatherState.Sunny;
        GameManager.WeatherStation.Forecast[GameManager.Day].type[2] = Weather.WeatherState.Sunny;
    }

    public void Snowy()
    {
        GameManager.WeatherStation.Forecast[GameManager.Day].type[0] = Weather.WeatherState.Snowy;
        GameManager.WeatherStation.Forecast[GameManager.Day].type[1] = Weather.WeatherState.Snowy;
        GameManager.WeatherStation.Forecast[GameManager.Day].type[2] = Weather.WeatherState.Snowy;
    }

    public void SnowyFog()
    {
        GameManager.WeatherStation.Forecast[GameManager.Day].type[0] = Weather.WeatherState.SnowyFog;
        GameManager.WeatherStation.Forecast[GameManager.Day].type[1] = Weather.WeatherState.SnowyFog;
        GameManager.WeatherStation.Forecast[GameManager.Day].type[2] = Weather.WeatherState.SnowyFog;
    }

    public void Storm()
    {
        GameManager.WeatherStation.Forecast[GameManager.Day].type[0] = Weather.WeatherState.Storm;
        GameManager.WeatherStation.Forecast[GameManager.Day].type[1] = Weather.WeatherState.Storm;
        GameManager.WeatherStation.Forecast[GameManager.Day].type[2] = Weather.WeatherState.Storm;
    }

    public void AddBattery()
    {
        // Unlocks the battery and adds 15 to its count.
        GameManager.BatteryContainer.IsUnlocked = true;
        GameManager.BatteryContainer.ResourcesCount += 15;
    }

    public void Save()
    {
        SaveManager.Instance.SaveGame();
    }

    public void Load()
    {
        // Loads the save for the mode stored in the current save data, then loads the game scene.
        SaveManager.Instance.LoadGame(SaveManager.Instance.SaveData.gameData.survivalMode);
        SceneLoader.Instance.LoadSceneWithFader("GameScene");
    }

    public void NewGame()
    {
        // Creates a new game with false and Easy difficulty, then loads the game scene.
        SaveManager.Instance.CreateNewGame(false, Difficulty.Level.Easy);
        SceneLoader.Instance.LoadSceneWithFader("GameScene");
    }
    public void InvokeNotification(int index)
    {
        // The int is cast straight to NotificationManager.Type, so it must match that enum's
        // values; true here raises a notification and false in DismissNotification removes it.
        ApplicationEvents.OnNotification.Invoke((NotificationManager.Type)index, true);
    }
    public void DismissNotification(int index)
    {
        ApplicationEvents.OnNotification.Invoke((NotificationManager.Type)index, false);
    }
}
