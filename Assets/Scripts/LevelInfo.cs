using System;

/// <summary>
/// One level's entry in the level data file read by SceneDataHandler.
/// </summary>
[Serializable]
public class LevelInfo
{
    public string sceneName;
    public int enemyPackID;
    public int dungeonSkin;
}
