/*
 * Action that places a mark with markID on the shared fieldToMark tile through this object's
 * AttackMarkManager. The mark is placed once per task start in OnStart, and OnUpdate then reports
 * Success immediately.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace JalveNor.Behaviours;

public class MarkFields : Action
{
    public SharedVector3Int fieldToMark;

    /// <summary>
    /// Passed straight to PlaceMark to choose which mark is drawn.
    /// </summary>
    public int markID = 0;

    private AttackMarkManager attackMarkManager;

    public override void OnStart()
    {
        if (attackMarkManager == null)
        {
            attackMarkManager = GetComponent<AttackMarkManager>();
        }

        if (attackMarkManager == null)
        {
            Debug.LogError("NO attackmarkmanager attached to " + transform.name);
        }

        attackMarkManager.PlaceMark(fieldToMark.Value, markID);
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
