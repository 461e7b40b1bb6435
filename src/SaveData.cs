using System;
using System.Collections.Generic;

/// <summary>
/// Root of a save file: the game's state and one record per colonist who has joined, keyed by
/// PlayerData.CharacterTypes name.
/// </summary>
[Serializable]
public class SaveData {

    public GameData gameData = new GameData();
    public Dictionary<string, PlayerData> players = new Dictionary<string, PlayerData>();
}
