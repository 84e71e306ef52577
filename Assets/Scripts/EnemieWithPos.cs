/*
 * An asset created from the editor menu that holds an array of enemy prefabs, each paired with an
 * integer possibility value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy Lib", menuName = "Enemies/EnemieLib")]
public class EnemyLib : ScriptableObject
{
    [SerializeField] EnemieWithPos[] enemies;
}

[System.Serializable]
public struct EnemieWithPos
{
    [SerializeField] GameObject enemy;
    [SerializeField] int possibility;
}
