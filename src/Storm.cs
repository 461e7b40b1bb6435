using System;

/// <summary>
/// A scheduled storm: the day it hits, its temperature range and the temperature of the day after.
/// </summary>
[Serializable]
public class Storm {

    public int StormDay;
    public float StormMinTemp;
    public float StormMaxTemp;
    public float DayAfterStormTemp;

    public Storm(int stormDay, float stormMinTemp, float stormMaxTemp, float dayAfterStormTemp) {
        StormDay = stormDay;
        StormMinTemp = stormMinTemp;
        StormMaxTemp = stormMaxTemp;
        DayAfterStormTemp = dayAfterStormTemp;
    }
}
