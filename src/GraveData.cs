using System;

/// <summary>
/// Saved state of one grave: whether it holds someone, and whose name is on it.
/// </summary>
[Serializable]
public class GraveData {

    public bool isPresent;
    public string name;
}
