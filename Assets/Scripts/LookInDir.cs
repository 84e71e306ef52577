/*
 * Action that turns this transform to face along the shared dir and always succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class LookInDir : Action
{
    public SharedVector3Int dir;
    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {

        // Straight up or down is skipped, so the entity keeps its current facing for vertical
        // moves and only turns within the horizontal plane.
        if (dir.Value == Vector3Int.down || dir.Value == Vector3Int.up)
            return TaskStatus.Success;


        transform.LookAt(transform.position + dir.Value);
        return TaskStatus.Success;
    }
}
