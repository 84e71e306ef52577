/*
 * Action that asks the global Pool to place the shared bomb at the shared tile position, then
 * succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;

public class PlaceBomb : Action
{
    public SharedVector3Int placePos;
    public SharedBombBase bombBase;

    public override void OnStart()
    {
    }

    public override TaskStatus OnUpdate()
    {
        Pool.instance.PlaceBomb(placePos.Value, bombBase.Value);
        return TaskStatus.Success;
    }
}
