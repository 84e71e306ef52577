/*
 * Each update, stores the tile lying distance steps from the entity along lookDir, with no
 * walkability check. Example: (2,0,3) with lookDir (1,0,0) and distance 20 gives (22,0,3).
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetPosInDir : Action
{
    public BehaviorDesigner.Runtime.SharedVector3Int lookDir;
    public BehaviorDesigner.Runtime.SharedVector3Int result;
    MapEntity myEntity;
    public int distance = 20;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        if (myEntity == null)
            myEntity = GetComponent<MapEntity>();

        result.Value = myEntity.GetTilePos() + lookDir.Value * distance;
        return TaskStatus.Success;
    }
}
