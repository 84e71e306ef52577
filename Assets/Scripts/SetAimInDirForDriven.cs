/*
 * Action that, on start, sets this object's DrivenBehaviour end position to the entity's current
 * tile plus the shared dir, then succeeds on update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class SetAimInDirForDriven : Action
{
    public SharedVector3Int dir;
    private Vector3Int aimPos;

    private DrivenBehaviour drivenBehaviour;
    private MapEntity myEntity;

    public override void OnStart()
    {
        if (drivenBehaviour == null)
        {
            drivenBehaviour = GetComponent<DrivenBehaviour>();
        }
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }

        Vector3Int myPos = myEntity.GetTilePos();

        // Computed once per task start, so a tile of (2,0,5) with dir (0,0,-1) gives (2,0,4) even
        // if the entity moves before the task runs again.
        aimPos = myPos + dir.Value;

        drivenBehaviour.SetEndPos(aimPos);
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
