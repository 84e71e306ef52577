using UnityEngine;

/// <summary>
/// One level of the game: its scene, music and the loot and enemy packs it uses.
/// </summary>
[CreateAssetMenu(fileName = "LevelInfos", menuName = "Level/LevelInfos")]
public class LevelInfos : ScriptableObject
{
    [SerializeField] private string sceneName;
    [SerializeField] private string defaultMusic = "DefaultTheme";
    [SerializeField] private string combatMusic = "CombatTheme";
    [SerializeField] private int lootBagID;
    [SerializeField] private int enemyPackID;

    public string DefaultMusic => defaultMusic;
    public string CombatMusic => combatMusic;
    public int LootBagID => lootBagID;
    public int EnemyPackID => enemyPackID;

    public string LevelName()
    {
        return sceneName;
    }
}
