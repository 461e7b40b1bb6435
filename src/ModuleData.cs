using System;

/// <summary>
/// Saved state of one ship module.
/// </summary>
[Serializable]
public class ModuleData {

    // The ship starts broken: repairing its modules is the story's way out.
    public bool isBroken = true;
    public bool isRepairing;
    public float repairStartTime;
    public float repairEndTime;
}
