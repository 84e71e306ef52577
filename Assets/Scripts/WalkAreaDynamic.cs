/*
 * Marks the straight line of tiles an entity can walk along walkDir, up to distance steps,
 * stopping at the first blocked tile. Start fills a pool of hidden marks. Show computes the line,
 * gives each tile a neighbour bitmask so WalkAreaBitmaskMark can pick a border sprite, positions
 * one pooled mark per tile and hides the rest. WalkDirSet must set the direction before Show is
 * useful.
 */
using System.Collections.Generic;
using UnityEngine;

public class WalkAreaDynamic : MonoBehaviour
{
    [SerializeField] int distance;
    [SerializeField] MapEntity myEntity;
    [SerializeField] WalkAreaBitmaskMark markPrefab;
    Vector3Int walkDir;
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
        // The loop runs distance+1 times because GetWalkablePos checks steps 0 through distance
        // inclusive and can yield that many positions.
        for (int i = 0; i <= distance; i++)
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
        // Until WalkDirSet is called, walkDir is zero, so every step yields the entity's own tile.
        var walkableFields = GetWalkablePos(myEntity.GetTilePos(), this.walkDir, this.distance);
        int markCounter = 0;
        foreach (var pos in walkableFields)
        {
            int bitMask = 0;
            foreach (var direction in this.bitmaskValues)
            {
                var directionPos = pos + direction.direction;
                // ContainsValue enumerates the lazy sequence again, repeating the MapManager
                // queries for each neighbour check. For a forward line (0,0,0),(0,0,1),(0,0,2),
                // the masks are 1, 1+8=9 and 8.
                if (ContainsValue(walkableFields, directionPos))
                {
                    bitMask += direction.bitMaskValue;
                }
            }

            this.markPool[markCounter].Init(bitMask);
            this.markPool[markCounter].transform.position = pos;
            markCounter++;
        }

        // Hides marks left over from an earlier, longer Show.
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

    IEnumerable<Vector3Int> GetWalkablePos(Vector3Int basePos, Vector3Int direction, int distance)
    {
        // The first blocked tile ends the line, so no marks appear past an obstacle.
        for (int i = 0; i <= distance; i++)
        {
            var pos = basePos + direction * i;
            // The entity's own tile passes whatever IsWalkableForWalkingEnemy returns.
            if (MapManager.instance.IsWalkableForWalkingEnemy(pos) ||
                pos == myEntity.GetTilePos())
            {
                yield return pos;
            }
            else
            {
                yield break;
            }
        }
    }

    public void WalkDirSet(Vector3Int newWalkDir)
    {
        walkDir = newWalkDir;
    }
}
