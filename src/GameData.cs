using System;

/// <summary>
/// Saved state of one game: mode, difficulty, clock, and every saved object. The defaults are a new
/// game's: everything whole, not repairing or upgrading, trees and waste heaps at the scene's
/// counts. Arrays are sized by the index ranges of the objects that read them.
/// </summary>
[Serializable]
public class GameData {

    public bool survivalMode;
    public Difficulty.Level difficulty;
    /// <summary>Game minutes since day 0, 00:00.</summary>
    public float gameTime;
    public bool shipReady;

    public ContainerData WoodContainer = new ContainerData();
    public ContainerData FoodContainer = new ContainerData();
    public ElectroContainerData ElectroContainer = new ElectroContainerData();
    public BatteryContainerData BatteryContainer = new BatteryContainerData();
    public WeatherStationData WeatherStation = new WeatherStationData();
    public PowerplantData Powerplant = new PowerplantData();
    public PowerplantCurtainData PowerplantCurtain = new PowerplantCurtainData();
    public LabTerminalData LabTerminal = new LabTerminalData();
    public MonolithData Monolith = new MonolithData();

    public CapsuleData[] Capsule = NewArray<CapsuleData>(2);
    public HeaterData[] Heater = NewArray<HeaterData>(4);
    public ModuleData[] Module = NewArray<ModuleData>(3);
    public GraveData[] Grave = NewArray<GraveData>(5);
    public TreeData[] Tree = NewArray<TreeData>(8);
    public WastesData[] Wastes = NewArray<WastesData>(6);

    static T[] NewArray<T>(int length) where T : new() {
        T[] array = new T[length];
        for (int i = 0; i < length; i++) {
            array[i] = new T();
        }
        return array;
    }
}
