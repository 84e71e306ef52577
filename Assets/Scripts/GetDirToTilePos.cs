/*
 * On start, gets the direction from this object's world position to aimTilePos through
 * MathHelper.GetIntDir and stores it as a Vector3Int in aimDir; OnUpdate always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetDirToTilePos : Action
{
    public BehaviorDesigner.Runtime.SharedVector3Int aimTilePos;
    public BehaviorDesigner.Runtime.SharedVector3Int aimDir;
    MapEntity myEntity;


    public override void OnStart()
    {
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
        Vector3 dir = MathHelper.GetIntDir(aimTilePos.Value, transform.position);
        // Casting truncates toward zero, so a component of 0.9 becomes 0.
        aimDir.Value = new Vector3Int((int)dir.x, (int)dir.y, (int)dir.z);


    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
