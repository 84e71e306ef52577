/*
 * Action that writes inputValue plus a fixed inspector offset into output and always succeeds. For
 * example, (1,0,2) plus (0,1,0) gives (1,1,2).
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class OffsetVector3int : Action
{
    public SharedVector3Int inputValue;
    public Vector3Int offset;
    public SharedVector3Int output;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        output.Value = inputValue.Value + offset;
        return TaskStatus.Success;
    }
}
