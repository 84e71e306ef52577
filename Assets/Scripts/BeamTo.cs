/*
 * Tells this object's DrivenBehaviour, fetched on first update and then cached, to beam to the
 * shared beamPos, then succeeds at once.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class BeamTo : Action
{
    DrivenBehaviour drivenBehaviour;
    public SharedVector3Int beamPos;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {

        if (!drivenBehaviour)
        {
            drivenBehaviour = GetComponent<DrivenBehaviour>();
        }

        drivenBehaviour.BeamTo(beamPos.Value);

        return TaskStatus.Success;
    }
}
