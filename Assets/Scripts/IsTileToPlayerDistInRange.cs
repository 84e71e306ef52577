/*
 * Conditional that succeeds when the straight-line distance between a shared tile position and the
 * player's transform is at most range, and fails otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsTileToPlayerDistInRange : Conditional
{
    public SharedVector3Int tilePos;
    public float range = 10;
    private Transform player;

    public override TaskStatus OnUpdate()
    {
        if (player == null)
        {
            player = MapManager.instance.GetPlayer().transform;
        }

        // The Vector3Int is converted to Vector3 for the distance. The comparison is inclusive, so
        // a distance of exactly 10 with the default range still succeeds.
        if (Vector3.Distance(tilePos.Value, player.transform.position) <= range)
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
