/*
 * Looks from this entity along each lookDir direction for up to 19 tiles. It succeeds if the
 * player's tile is reached before a solid tile, and writes that direction to result.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class CanSeePlayer : Conditional
{

    public Vector3Int[] lookDir = { Vector3Int.right, Vector3Int.left, Vector3Int.back, Vector3Int.forward };

    public SharedVector3Int result;

    int checkDistance = 20;

    public override TaskStatus OnUpdate()
    {
        Vector3Int myPos = GetComponent<MapEntity>().GetTilePos();
        Vector3Int playerPos = MapManager.instance.GetPlayer().GetTilePos();

        bool foundPlayer = false;

        for (int i = 0; i < lookDir.Length; i++)
        {
            for (int j = 1; j < checkDistance; j++)
            {
                Vector3Int checkPos = myPos + lookDir[i] * j;

                // The player tile is tested before solidity, so it counts even if solid; the loop
                // keeps going, so a later direction that also sees the player overwrites result.
                if(checkPos == playerPos)
                {
                    foundPlayer = true;
                    result.Value = lookDir[i];
                }
                else if (MapManager.instance.IsSolid(checkPos))
                {
                    break;
                }


            }
        }

        if (foundPlayer)
            return TaskStatus.Success;

        return TaskStatus.Failure;
    }
}
