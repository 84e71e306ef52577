/*
 * On start, caches the AiSettingsContainer and copies its LookDir into lookDir. The value is read
 * only when the task starts, and OnUpdate always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetLookDirection : Action
{
    AiSettingsContainer _container;
    public BehaviorDesigner.Runtime.SharedVector3Int lookDir;
    
    public override void OnStart()
    {
        if (_container == null)
        {
            _container = GetComponent<AiSettingsContainer>();
        }
        lookDir.Value = _container.LookDir;
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

}
