/*
 * Always succeeds; it checks nothing on the map.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class BulletOnField : Conditional
{
    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
