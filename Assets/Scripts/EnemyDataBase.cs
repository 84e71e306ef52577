/*
 * Hands out enemy packs by index and wraps around: with 5 packs, ID 7 gives pack 2.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "EnemyDataBase", menuName = "Data/Enemies")]
public class EnemyDataBase : ScriptableObject
{
    [SerializeField] private EPack[] packs;

    public EPack GetEnemies(int packID)
    {
        packID %= packs.Length;
        return packs[packID];
    }
}
