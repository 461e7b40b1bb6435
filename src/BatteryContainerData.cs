using System;

/// <summary>
/// Saved state of the battery; it stays locked in the story until Mark comes.
/// </summary>
[Serializable]
public class BatteryContainerData {

    public int currentLevel;
    public bool isUnlocked;
    public float resourcesCount;
    public bool isUpgrading;
    public float upgradeStartTime;
    public float upgradeEndTime;
}
