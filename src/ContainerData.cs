using System;

/// <summary>
/// Saved state of a stock that breaks and is repaired and upgraded: the furnace's wood, or the
/// fridge.
/// </summary>
[Serializable]
public class ContainerData {

    public int currentLevel;
    public int resourcesCount = 10;
    public bool isBroken;
    public bool isRepairing;
    public float repairStartTime;
    public float repairEndTime;
    public bool isUpgrading;
    public float upgradeStartTime;
    public float upgradeEndTime;
    public float symmetryLevel;
}
