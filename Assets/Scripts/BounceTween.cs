/*
 * Starts a DOTween punch-scale on the transform when the task starts, then succeeds immediately
 * while the tween plays on by itself.
 */
using UnityEngine;

using DG.Tweening;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class BounceTween : Action
{
    Vector3 scaleAmmount = new Vector3(0.5f, 0.0f, 0.7f);
    public override void OnStart()
    {
        transform.DOPunchScale(scaleAmmount, 0.5f, 10, 1f);
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
