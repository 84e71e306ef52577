using UnityEngine;

/// <summary>
/// Build config: which level list is played and the version shown in the start menu.
/// </summary>
[CreateAssetMenu(fileName = "GameVersionConfig", menuName = "Level/GameVersionConfig")]
public class GameVersionConfig : ScriptableObject
{
    public LevelList activeLevelList;
    public string gameVersion;
}
