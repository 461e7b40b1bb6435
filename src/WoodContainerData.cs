using System;

/// <summary>
/// Saved state of the furnace.
/// </summary>
[Serializable]
public class WoodContainerData {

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
