using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One tile of the map. MapManager hands out exactly one MapTile per tile position, so tiles can
/// be compared by reference.
/// </summary>
public class MapTile
{
    private readonly List<MapEntity> entities = new List<MapEntity>();
    private bool isHole;

    public Vector3Int TilePos { get; private set; }

    public MapTile(Vector3Int _tilePos)
    {
        TilePos = _tilePos;
    }

    /// <summary>
    /// The entities standing on this tile right now: a copy, so callers may move entities while
    /// they loop over it. Destroyed and inactive objects are left out.
    /// </summary>
    public MapEntity[] GetEntities()
    {
        entities.RemoveAll(e => !e);
        return entities.Where(e => e.gameObject.activeInHierarchy).ToArray();
    }

    internal bool IsHole { get { return isHole; } }

    internal void MakeHole()
    {
        isHole = true;
    }

    internal void Add(MapEntity entity)
    {
        if (!entities.Any(e => ReferenceEquals(e, entity)))
        {
            entities.Add(entity);
        }
    }

    internal void Remove(MapEntity entity)
    {
        entities.RemoveAll(e => ReferenceEquals(e, entity));
    }
}
