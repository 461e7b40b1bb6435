using System;

/// <summary>
/// Saved wood count of one tree; below 0 means nothing was saved and the scene's count stays.
/// </summary>
[Serializable]
public class TreeData {

    public int count = -1;
}
