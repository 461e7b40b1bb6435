using System;

/// <summary>
/// Saved state of the fridge.
/// </summary>
[Serializable]
public class FoodContainerData {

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
