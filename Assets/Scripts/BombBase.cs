using Array2DEditor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timed bomb definition: the Pool places it on a tile, counts down the world steps and then blows
/// up the tiles of the pattern around it.
/// </summary>
[CreateAssetMenu(fileName = "Bomb", menuName = "Tools/Bomb")]
public class BombBase : ScriptableObject
{
    [SerializeField] private int stepsUntilExplosion = 3;
    [SerializeField] private int damage = 1;
    /// <summary>
    /// Tiles hit around the bomb, the centre cell being the bomb's own tile.
    /// </summary>
    [SerializeField] private Array2DBool explosionPattern;

    public int StepsUntilExplosion { get => stepsUntilExplosion; }
    public int Damage { get => damage; }

    /// <summary>
    /// The tiles the explosion hits when the bomb lies on tilePos.
    /// </summary>
    public List<Vector3Int> GetExplosionTiles(Vector3Int tilePos)
    {
        List<Vector3Int> tiles = new List<Vector3Int>();
        foreach (Vector3Int offset in explosionPattern.BoolArrayToVector3IntDir())
        {
            tiles.Add(tilePos + offset);
        }
        return tiles;
    }
}
