/*
 * Conditional that mirrors the MustSeePlayerToAttack flag from this object's AiSettingsContainer,
 * succeeding when the flag is set and failing when it is not.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class MustSeePlayerToAttack : Conditional
{
    AiSettingsContainer container;
    public override TaskStatus OnUpdate()
    {
        if (container == null)
        {
            container = GetComponent<AiSettingsContainer>();
        }
        if (container.MustSeePlayerToAttack)
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
