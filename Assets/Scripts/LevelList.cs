using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels of one version of the game and the scenes around them.
/// </summary>
[CreateAssetMenu(fileName = "LevelList", menuName = "Level/LevelList")]
public class LevelList : ScriptableObject
{
    [SerializeField] private List<LevelInfos> levels = new List<LevelInfos>();

    public LevelInfos intro;
    public LevelInfos levelSelect;
    public LevelInfos lastStage;
    public LevelInfos finishScreen;
    public LevelInfos startMenu;

    public List<LevelInfos> Levels => levels;
}
