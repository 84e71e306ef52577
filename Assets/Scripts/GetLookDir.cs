/*
 * Each update, converts the object's world forward vector with VectorHelper.GetOneDir3, stores the
 * result in currLookDir, logs both values and succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetLookDir : Action
{
    public BehaviorDesigner.Runtime.SharedVector3Int currLookDir;
    public override void OnStart()
    {

    }

    public override TaskStatus OnUpdate()
    {
        currLookDir.Value = VectorHelper.GetOneDir3(transform.TransformDirection(Vector3.forward));
        Debug.Log(currLookDir.Value.ToString() + " " + transform.TransformDirection(Vector3.forward).ToString());

        return TaskStatus.Success;
    }
}
