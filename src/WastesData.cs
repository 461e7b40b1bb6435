using System;

/// <summary>
/// Saved scrap count of one waste heap; below 0 means nothing was saved and the scene's count stays.
/// </summary>
[Serializable]
public class WastesData {

    public int count = -1;
}
