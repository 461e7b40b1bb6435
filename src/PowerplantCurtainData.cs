using System;

/// <summary>
/// Saved state of the power plant shutter (up while the plant works).
/// </summary>
[Serializable]
public class PowerplantCurtainData {

    public bool isUp = true;
}
