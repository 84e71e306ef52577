/*
 * Succeeds when dirToCheck exactly equals one of the move directions on this object's
 * AiSettingsContainer, which is looked up on first update and then cached.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class AiMoveDirContainsDir : Conditional
{
    public SharedVector3Int dirToCheck;

    private AiSettingsContainer aiSettingsContainer;

    public override TaskStatus OnUpdate()
    {
        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }

        foreach (Vector3Int dir in aiSettingsContainer.MoveDirections)
        {
            if (dir == dirToCheck.Value)
                return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
