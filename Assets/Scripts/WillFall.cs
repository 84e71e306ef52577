/*
 * Conditional that succeeds when the map reports the agent's current tile as not grounded, and
 * fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

public class WillFall :Conditional
{
    MapEntity myEntity;
    public override void OnStart()
    {
        // The MapEntity is fetched once and reused on later starts.
        if(myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
    }
    public override TaskStatus OnUpdate()
    {
        Vector3Int myTilePos = myEntity.GetTilePos();
        if (!MapManager.instance.IsGrounded(myTilePos))
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
