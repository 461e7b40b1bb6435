using System;
using System.Collections.Generic;

/// <summary>
/// Saved state of the weather station and its forecast; a null forecast is generated on load.
/// </summary>
[Serializable]
public class WeatherStationData {

    public int currentLevel;
    public bool isBroken;
    public bool isRepairing;
    public float repairStartTime;
    public float repairEndTime;
    public bool isUpgrading;
    public float upgradeStartTime;
    public float upgradeEndTime;
    public float symmetryLevel;
    public List<Weather> forecast;
}
