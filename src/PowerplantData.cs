using System;

/// <summary>
/// Saved state of the power plant.
/// </summary>
[Serializable]
public class PowerplantData {

    public bool isBroken;
    public bool isRepairing;
    public float repairStartTime;
    public float repairEndTime;
}
