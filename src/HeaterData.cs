using System;

/// <summary>
/// Saved state of one heater and the heat of its shelter section (0..1, 1 is warm).
/// </summary>
[Serializable]
public class HeaterData {

    public float heatLevelInSection = 1f;
    public bool isBroken;
    public bool isRepairing;
    public float repairStartTime;
    public float repairEndTime;
    public float symmetryLevel;
}
