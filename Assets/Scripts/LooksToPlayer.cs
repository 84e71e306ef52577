/*
 * Conditional-style action that casts rays along each shared direction from this entity's tile,
 * looking for a tile that holds a player. A ray stops at the map edge or at a solid tile, but it
 * passes through tiles that hold the player. It returns Success and writes the matching direction
 * to result when any ray sees the player.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class LooksToPlayer : Action
{
    public SharedVector3Int[] lookDir;

    public SharedVector3Int result;

    /// <summary>
    /// Rays test steps 1 through 19, because the inner loop stops before j reaches this value.
    /// </summary>
    private int checkDistance = 20;

    public override TaskStatus OnUpdate()
    {
        Vector3Int pos = GetComponent<MapEntity>().GetTilePos();

        bool foundEntity = false;


        for (int i = 0; i < lookDir.Length; i++)
        {
            for (int j = 1; j < checkDistance; j++)
            {
                // A direction of (1,0,0) at step 3 from tile (2,0,5) checks (5,0,5).
                Vector3Int checkPos = pos + lookDir[i].Value * j;
                MapEntity[] entities = MapManager.instance.GetEntities(checkPos);
                // Off the map (a null query) the direction ends, as at a solid tile.
                if (entities == null)
                {
                    break;
                }

                // The player is checked before solidity, so a solid tile that holds the player
                // still counts as a hit. The loop does not break here, so when several directions
                // see the player, the last one in lookDir order is left in result.
                if (ContainsPlayer(entities))
                {
                    foundEntity = true;
                    result.Value = lookDir[i].Value;

                }
                else if (MapManager.instance.IsSolid(checkPos))
                {
                    break;
                }
            }
        }

        if (foundEntity)
            return TaskStatus.Success;
        else
            return TaskStatus.Failure;
    }

    /// <summary>
    /// A tile counts as holding the player when any of its entities carries a PlayerStats
    /// component. An empty array gives false.
    /// </summary>
    private bool ContainsPlayer(MapEntity[] entites)
    {
        foreach (MapEntity e in entites)
        {
            if (e.GetComponent<PlayerStats>())
            {
                return true;
            }
        }

        return false;
    }
}
