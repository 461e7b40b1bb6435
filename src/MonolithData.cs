using System;

/// <summary>
/// Saved state of the monolith: how far it has risen (0..1), its scanner light, cover and eye.
/// </summary>
[Serializable]
public class MonolithData {

    public float risePercent;
    public bool lightActive;
    public bool coverVisible = true;
    public bool eyeVisible;
}
