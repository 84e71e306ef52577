using System.Collections.Generic;
using UnityEngine;

namespace JalveNor.Map
{
    /// <summary>
    /// The tile storage behind MapManager: the box of tiles the map covers (from origin, size tiles
    /// along each axis) and one MapTile per position, made the first time it is asked for.
    /// </summary>
    internal class MapGrid
    {
        private readonly Vector3Int origin;
        private readonly Vector3Int size;
        private readonly Dictionary<Vector3Int, MapTile> tiles = new Dictionary<Vector3Int, MapTile>();

        public MapGrid(Vector3Int _origin, Vector3Int _size)
        {
            origin = _origin;
            size = _size;
        }

        public bool Contains(Vector3Int tilePos)
        {
            Vector3Int local = tilePos - origin;
            return local.x >= 0 && local.y >= 0 && local.z >= 0
                && local.x < size.x && local.y < size.y && local.z < size.z;
        }

        /// <summary>
        /// Null off the map.
        /// </summary>
        public MapTile GetTile(Vector3Int tilePos)
        {
            if (!Contains(tilePos))
            {
                return null;
            }
            MapTile tile;
            if (!tiles.TryGetValue(tilePos, out tile))
            {
                tile = new MapTile(tilePos);
                tiles.Add(tilePos, tile);
            }
            return tile;
        }
    }
}
