using System;

/// <summary>
/// Saved state of one ship module.
/// </summary>
[Serializable]
public class ModuleData {

    public bool isBroken;
    public bool isRepairing;
    public float repairStartTime;
    public float repairEndTime;
}
