using System.Collections.Generic;
using System.Linq;
using JalveNor.Map;
using UnityEngine;

/// <summary>
/// The tile map of a level: which MapEntities stand on which tile, and what that makes of a tile
/// (solid, grounded, walkable). One tile is one world unit; tile (x,y,z) sits at world position
/// (x,y,z) and y is the height. A tile is grounded when a solid entity stands on the tile below it
/// or stairs stand on the tile itself, and it is no longer grounded once a hole is placed on it or
/// on the tile below.
/// </summary>
public class MapManager : MonoBehaviour
{
    public static MapManager instance;

    /// <summary>
    /// The lowest corner tile of the map; the map covers mapSize tiles from there along each axis.
    /// </summary>
    [SerializeField] private Vector3Int mapOrigin = new Vector3Int(-50, -10, -50);
    [SerializeField] private Vector3Int mapSize = new Vector3Int(100, 30, 100);

    private MapGrid grid;
    private MapEntity player;

    private void Awake()
    {
        instance = this;
    }

    // The bounds are serialized, so IsOutside already answers before InitMap (DungeonCreator asks
    // while the level is still being built).
    private MapGrid Grid
    {
        get
        {
            if (grid == null)
            {
                grid = new MapGrid(mapOrigin, mapSize);
            }
            return grid;
        }
    }

    #region Setup

    /// <summary>
    /// Builds the map from the loaded level: every MapEntity in the scene (inactive ones too, they
    /// count once they are switched on) is registered on the tile under its transform.
    /// </summary>
    public void InitMap()
    {
        grid = new MapGrid(mapOrigin, mapSize);
        foreach (MapEntity entity in FindObjectsOfType<MapEntity>(true))
        {
            entity.ClearTile();
            AddEntityToMap(entity, WorldToTilePos(entity.transform.position));
        }
    }

    public void SetPlayer(MapEntity _player)
    {
        player = _player;
    }

    public MapEntity GetPlayer()
    {
        return player;
    }

    public Vector3Int GetCurrentPlayerPos()
    {
        if (player == null)
        {
            Debug.LogWarning("MapManager has no player");
            return Vector3Int.zero;
        }
        return player.GetTilePos();
    }

    #endregion

    #region Entities

    /// <summary>
    /// Registers the entity on a tile. It does not move the transform.
    /// </summary>
    public void AddEntityToMap(MapEntity entity, Vector3Int tilePos)
    {
        MoveEntity(entity, tilePos);
    }

    /// <summary>
    /// Takes the entity off its old tile and puts it on the new one; an entity that was not on the
    /// map yet is added. It does not move the transform. Off the map the entity is on no tile.
    /// </summary>
    public void MoveEntity(MapEntity entity, Vector3Int tilePos)
    {
        if (entity == null)
        {
            Debug.LogWarning("MoveEntity without an entity to " + tilePos);
            return;
        }
        if (entity.CurrentTile != null)
        {
            entity.CurrentTile.Remove(entity);
        }
        MapTile tile = Grid.GetTile(tilePos);
        if (tile != null)
        {
            tile.Add(entity);
        }
        entity.SetTile(tilePos, tile);
    }

    public void RemoveEntity(MapEntity entity)
    {
        if (entity == null)
        {
            return;
        }
        if (entity.CurrentTile != null)
        {
            entity.CurrentTile.Remove(entity);
        }
        entity.ClearTile();
    }

    /// <summary>
    /// The one MapTile object of this position; null off the map.
    /// </summary>
    public MapTile GetTile(Vector3Int tilePos)
    {
        return Grid.GetTile(tilePos);
    }

    /// <summary>
    /// The entities on a tile (empty when none); null off the map.
    /// </summary>
    public MapEntity[] GetEntities(Vector3Int tilePos)
    {
        MapTile tile = Grid.GetTile(tilePos);
        if (tile == null)
        {
            return null;
        }
        return tile.GetEntities();
    }

    public MapEntity[] GetEntitiesOnTile(Vector3Int tilePos)
    {
        return GetEntities(tilePos);
    }

    public IEnumerable<MapEntity> GetAllEntitiesInArea(IEnumerable<Vector3Int> area)
    {
        foreach (Vector3Int tilePos in area)
        {
            MapEntity[] entities = GetEntities(tilePos);
            if (entities == null)
            {
                continue;
            }
            foreach (MapEntity entity in entities)
            {
                yield return entity;
            }
        }
    }

    #endregion

    #region Tile queries

    public bool IsOutside(Vector3Int tilePos)
    {
        return !Grid.Contains(tilePos);
    }

    public bool IsOutside(Vector3 worldPos)
    {
        return IsOutside(WorldToTilePos(worldPos));
    }

    /// <summary>
    /// A solid entity stands on the tile. Nothing is solid off the map.
    /// </summary>
    public bool IsSolid(Vector3Int tilePos)
    {
        MapEntity[] entities = GetEntities(tilePos);
        if (entities == null)
        {
            return false;
        }
        for (int i = 0; i < entities.Length; i++)
        {
            if (entities[i].IsSolid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Something carries an entity standing on this tile: a solid entity on the tile below that
    /// does not move itself (not the player, not an enemy), or stairs on the tile itself. A hole in
    /// the tile or in the one below takes the ground away.
    /// </summary>
    public bool IsGrounded(Vector3Int tilePos)
    {
        MapTile tile = Grid.GetTile(tilePos);
        if (tile == null || tile.IsHole)
        {
            return false;
        }
        MapTile below = Grid.GetTile(tilePos + Vector3Int.down);
        if (below != null && below.IsHole)
        {
            return false;
        }
        return (below != null && below.GetEntities().Any(e => e.IsSolid && e.entityType != MapEntity.EntityTypes.Player && !e.GetComponent<DrivenBehaviour>())) || HasStairs(tile);
    }

    /// <summary>
    /// On the map and not blocked by anything solid. Ground is not asked for (flyers, previews
    /// that check IsGrounded themselves).
    /// </summary>
    public bool IsWalkable(Vector3Int tilePos)
    {
        return !IsOutside(tilePos) && !IsSolid(tilePos);
    }

    /// <summary>
    /// The stricter rule for enemies on foot: walkable, grounded and not closed to enemies.
    /// </summary>
    public bool IsWalkableForWalkingEnemy(Vector3Int tilePos)
    {
        return IsWalkable(tilePos) && IsGrounded(tilePos) && !BlockedForEnemies(tilePos);
    }

    /// <summary>
    /// An EnemyBlocker entity closes the tile to enemies (the player may still pass).
    /// </summary>
    public bool BlockedForEnemies(Vector3Int tilePos)
    {
        MapEntity[] entities = GetEntities(tilePos);
        if (entities == null)
        {
            return false;
        }
        return entities.Any(e => e.entityType == MapEntity.EntityTypes.EnemyBlocker);
    }

    private bool HasStairs(MapTile tile)
    {
        return tile.GetEntities().Any(e => e.GetComponent<Stairs>() != null);
    }

    public Vector3 TileToWorldPos(Vector3Int tilePos)
    {
        return tilePos;
    }

    public Vector3Int WorldToTilePos(Vector3 worldPos)
    {
        return Vector3Int.RoundToInt(worldPos);
    }

    /// <summary>
    /// Every tile on the map in the box center - extent .. center + extent, the center included.
    /// An extent of (1,0,1) is the ring around the center on its own height.
    /// </summary>
    public List<Vector3Int> GetArea(Vector3Int center, Vector3Int extent)
    {
        List<Vector3Int> area = new List<Vector3Int>();
        Vector3Int ext = new Vector3Int(Mathf.Abs(extent.x), Mathf.Abs(extent.y), Mathf.Abs(extent.z));
        for (int y = -ext.y; y <= ext.y; y++)
        {
            for (int x = -ext.x; x <= ext.x; x++)
            {
                for (int z = -ext.z; z <= ext.z; z++)
                {
                    Vector3Int tilePos = center + new Vector3Int(x, y, z);
                    if (!IsOutside(tilePos))
                    {
                        area.Add(tilePos);
                    }
                }
            }
        }
        return area;
    }

    /// <summary>
    /// The tiles on the map no more than range tiles away along each axis.
    /// </summary>
    public IEnumerable<Vector3Int> GetTilePositionsInRange(Vector3Int center, int range)
    {
        return GetArea(center, new Vector3Int(range, range, range));
    }

    /// <summary>
    /// A random tile around basePos (within radius along each axis) where an enemy on foot can
    /// stand. Vector3Int.zero when there is none; callers read zero as "nothing free", so the zero
    /// tile is never handed out.
    /// </summary>
    public Vector3Int GetRandomFreePosAround(Vector3Int basePos, Vector3Int radius)
    {
        List<Vector3Int> free = new List<Vector3Int>();
        foreach (Vector3Int tilePos in GetArea(basePos, radius))
        {
            if (tilePos != basePos && tilePos != Vector3Int.zero && IsWalkableForWalkingEnemy(tilePos))
            {
                free.Add(tilePos);
            }
        }
        if (free.Count == 0)
        {
            return Vector3Int.zero;
        }
        return free[Random.Range(0, free.Count)];
    }

    public Vector3Int GetRandomFreePosAroundPlayer(Vector3Int radius)
    {
        return GetRandomFreePosAround(GetCurrentPlayerPos(), radius);
    }

    #endregion

    #region Player relations

    public float DistanceToPlayer(Vector3Int tilePos)
    {
        return Vector3Int.Distance(tilePos, GetCurrentPlayerPos());
    }

    /// <summary>
    /// The vector from the tile to the player's tile.
    /// </summary>
    public Vector3 DirectionToPlayer(Vector3Int tilePos)
    {
        return GetCurrentPlayerPos() - tilePos;
    }

    /// <summary>
    /// Looks from the tile along dir, up to maxDist steps: true when the player's tile comes before
    /// anything solid or the map's edge.
    /// </summary>
    public bool CanSeePlayerInDirection(Vector3Int tilePos, Vector3Int dir, int maxDist)
    {
        if (dir == Vector3Int.zero || player == null)
        {
            return false;
        }
        Vector3Int playerPos = GetCurrentPlayerPos();
        for (int step = 1; step <= maxDist; step++)
        {
            Vector3Int checkPos = tilePos + dir * step;
            if (checkPos == playerPos)
            {
                return true;
            }
            if (IsOutside(checkPos) || IsSolid(checkPos))
            {
                return false;
            }
        }
        return false;
    }

    #endregion
}
