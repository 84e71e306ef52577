using UnityEngine;

/// <summary>
/// Puts an object on the tile map. MapManager registers it on its tile (InitMap, AddEntityToMap,
/// MoveEntity); a solid entity blocks its tile, and unless it moves itself (the player, an enemy)
/// carries the tile above it as ground.
/// Floor blocks, walls, crates, doors, enemies and the player are all MapEntities.
/// </summary>
public class MapEntity : MonoBehaviour
{
    /// <summary>
    /// Player marks the player; EnemyBlocker marks a tile enemies must not enter
    /// (MapManager.BlockedForEnemies). Everything else is Default.
    /// </summary>
    public enum EntityTypes
    {
        Default,
        Player,
        EnemyBlocker
    }

    public EntityTypes entityType = EntityTypes.Default;

    [SerializeField] private bool isSolid = true;

    // Set by the MapManager; not serialized, so an instantiated copy starts off the map.
    private Vector3Int tilePos;
    private MapTile currentTile;
    private bool placedOnMap;

    public bool IsSolid { get { return isSolid; } }

    public void SetSolid(bool _isSolid)
    {
        isSolid = _isSolid;
    }

    /// <summary>
    /// The tile the map holds this entity on. An entity the map has never placed reports the tile
    /// under its transform.
    /// </summary>
    public Vector3Int GetTilePos()
    {
        if (placedOnMap)
        {
            return tilePos;
        }
        return Vector3Int.RoundToInt(transform.position);
    }

    internal MapTile CurrentTile { get { return currentTile; } }

    internal void SetTile(Vector3Int _tilePos, MapTile _tile)
    {
        tilePos = _tilePos;
        currentTile = _tile;
        placedOnMap = true;
    }

    /// <summary>
    /// Off the map: the last tile is kept for GetTilePos.
    /// </summary>
    internal void ClearTile()
    {
        currentTile = null;
    }
}
