using System;

/// <summary>
/// Saved state of the scrap (electro) container.
/// </summary>
[Serializable]
public class ElectroContainerData {

    public int currentLevel;
    public int resourcesCount = 5;
    public bool isUpgrading;
    public float upgradeStartTime;
    public float upgradeEndTime;
}
