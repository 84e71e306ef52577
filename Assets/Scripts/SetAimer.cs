/*
 * Action that forwards the shared aim tile and aim ID to this object's Aimer on every update. The
 * Aimer is cached in OnStart, so OnStart has to run before OnUpdate.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class SetAimer : Action
{
    public SharedVector3Int aimerPos;
    public SharedInt aimerID;
    private Aimer aimer;
    public override void OnStart()
    {
        if (aimer == null)
        {
            aimer = GetComponent<Aimer>();
        }
    }

    public override TaskStatus OnUpdate()
    {
        aimer.SetAim(aimerPos.Value, aimerID.Value);
        return TaskStatus.Success;
    }
}
