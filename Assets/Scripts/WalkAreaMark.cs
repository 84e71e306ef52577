/*
 * Marks the tiles an entity could move to from a fixed pattern of offsets authored as a bool grid.
 * Start converts the grid to offsets and pools one hidden mark per offset. Show takes the base
 * tile from the entity or the player, keeps offsets that are walkable or are the entity's own
 * tile, optionally keeps only those with a clear linecast from the player, then places marks with
 * neighbour bitmasks and hides the rest. Show depends on Start having filled walkDirections.
 */
using System.Collections.Generic;
using Array2DEditor;
using UnityEngine;

public class WalkAreaMark : MonoBehaviour
{
    /// <summary>
    /// Converted once in Start by Array2DHelper.BoolArrayToVector3IntDir; later edits to the grid
    /// are not read again.
    /// </summary>
    [SerializeField] Array2DBool walkableFields;
    [SerializeField] MapEntity myEntity;
    [SerializeField] WalkAreaBitmaskMark markPrefab;
    [SerializeField] bool mustBeInLineOfSight;
    [SerializeField] LayerMask layerMask;
    [SerializeField] bool relativeToPlayer;

    List<Vector3Int> walkDirections;
    List<WalkAreaBitmaskMark> markPool = new List<WalkAreaBitmaskMark>();
    /// <summary>
    /// One bit per neighbour direction: forward 1, left 2, right 4, back 8. Each combination sums
    /// to a distinct value from 0 to 15.
    /// </summary>
    BitMask[] bitmaskValues = new BitMask[4]
    {
        new BitMask(Vector3Int.left, 2),
        new BitMask(Vector3Int.forward, 1),
        new BitMask(Vector3Int.right, 4),
        new BitMask(Vector3Int.back, 8),
    };

    struct BitMask
    {
        public Vector3Int direction;
        public int bitMaskValue;

        public BitMask(Vector3Int direction, int bitMaskValue)
        {
            this.direction = direction;
            this.bitMaskValue = bitMaskValue;
        }
    }

    void Start()
    {
        // One pooled mark is created per offset. GetWalkablePos yields at most one position per
        // offset, so markCounter in Show never exceeds the pool size.
        this.walkDirections = Array2DHelper.BoolArrayToVector3IntDir(this.walkableFields);

        for (int i = 0; i < this.walkDirections.Count; i++)
        {
            var newMark = Instantiate(markPrefab);
            this.markPool.Add(newMark);
            newMark.Hide();
        }
    }

    void OnValidate()
    {
        if (myEntity == null)
        {
            myEntity = this.GetComponent<MapEntity>();
        }
    }

    public void Show()
    {
        var position = this.myEntity.GetTilePos();
        // Only the base of the offsets moves to the player. The own-tile exception in
        // GetWalkablePos still compares against the entity's tile.
        if (this.relativeToPlayer)
        {
            position = MapManager.instance.GetCurrentPlayerPos();
        }

        // Unlike a straight-line walk, a blocked offset is only skipped, and later offsets are
        // still checked.
        IEnumerable<Vector3Int> walkableFields = GetWalkablePos(position, this.walkDirections);
        if (this.mustBeInLineOfSight)
        {
            // The linecast starts at the player's tile even when the base is the entity's tile.
            walkableFields = FilterLineOfSight(walkableFields, MapManager.instance.GetCurrentPlayerPos());
        }

        int markCounter = 0;
        foreach (var pos in walkableFields)
        {
            int bitMask = 0;
            foreach (var direction in this.bitmaskValues)
            {
                var directionPos = pos + direction.direction;
                // walkableFields is lazy, so each check reruns the walkability and linecast tests.
                // Only neighbours that survived both filters set a bit: a tile with kept
                // neighbours to its left and back gets 2+8=10.
                if (ContainsValue(walkableFields, directionPos))
                {
                    bitMask += direction.bitMaskValue;
                }
            }

            this.markPool[markCounter].Init(bitMask);
            this.markPool[markCounter].transform.position = pos;
            markCounter++;
        }

        for (int i = markCounter; i < markPool.Count; i++)
        {
            this.markPool[i].Hide();
        }
    }

    public void Hide()
    {
        foreach (var mark in this.markPool)
        {
            mark.Hide();
        }
    }

    bool ContainsValue(IEnumerable<Vector3Int> positions, Vector3Int position)
    {
        foreach (var pos in positions)
        {
            if (pos == position)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Offsets are added to basePos in the order Array2DHelper returned them, and that order sets
    /// which pooled mark each tile uses.
    /// </summary>
    IEnumerable<Vector3Int> GetWalkablePos(Vector3Int basePos, List<Vector3Int> directions)
    {
        for (int i = 0; i < directions.Count; i++)
        {
            var pos = basePos + directions[i];
            if (MapManager.instance.IsWalkableForWalkingEnemy(pos) ||
                pos == myEntity.GetTilePos())
            {
                yield return pos;
            }
        }
    }

    IEnumerable<Vector3Int> FilterLineOfSight(IEnumerable<Vector3Int> positions, Vector3Int basePos)
    {
        foreach (var pos in positions)
        {
            // A position is kept only when the linecast between the two tile points hits nothing
            // on layerMask.
            if (!Physics.Linecast(basePos, pos, out var hit, this.layerMask))
            {
                yield return pos;
            }
        }
    }
}
