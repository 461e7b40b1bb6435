using System;

/// <summary>
/// Saved state of one rest capsule.
/// </summary>
[Serializable]
public class CapsuleData {

    public bool isBroken;
    public bool isRepairing;
    public float repairStartTime;
    public float repairEndTime;
}
