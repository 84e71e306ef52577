/*
 * Casts a physics ray from this object toward the player's current tile, up to 100 units and only
 * against layerMask. It succeeds only when the first collider hit belongs to a MapEntity of type
 * Player.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class CanSeePlayerRaycast : Conditional
{
    public LayerMask layerMask;

    public override TaskStatus OnUpdate()
    {
        Vector3 toPlayer = (Vector3)MapManager.instance.GetCurrentPlayerPos() - transform.position;

        RaycastHit hit;

        if (Physics.Raycast(transform.position, toPlayer, out hit, 100f, layerMask))
        {
            MapEntity me = hit.transform.GetComponent<MapEntity>();

            if (me && me.entityType == MapEntity.EntityTypes.Player)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;

            }
        }

        return TaskStatus.Failure;
    }
}
