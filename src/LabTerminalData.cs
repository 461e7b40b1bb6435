using System;

/// <summary>
/// Saved state of the lab terminal (food production).
/// </summary>
[Serializable]
public class LabTerminalData {

    public bool isBroken;
    public bool isRepairing;
    public float repairStartTime;
    public float repairEndTime;
    public float symmetryLevel;
}
