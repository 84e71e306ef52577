/*
 * Shows the bullet foreshadow through the BulletForeshadowContainer, starting from this entity's
 * tile and covering the shared positions, then succeeds. Both components are looked up once in
 * OnStart, and a missing container is only logged there.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class BulletForeshadowArea : Action
{
    public SharedVector3IntArray positions;
    BulletForeshadowContainer _bulletForeshadowContainer;
    MapEntity MapEntity;

    public override void OnStart()
    {
        if(_bulletForeshadowContainer == null)
        {
            _bulletForeshadowContainer = GetComponent<BulletForeshadowContainer>();
        }

        if(_bulletForeshadowContainer == null)
        {
            Debug.LogError("Warning attach a bulletforeshadowcontainer to " + transform.name);
        }

        if(this.MapEntity == null)
        {
            this.MapEntity = GetComponent<MapEntity>();
        }
    }

    public override TaskStatus OnUpdate()
    {
        _bulletForeshadowContainer.Show(true, MapEntity.GetTilePos(), positions.Value);
        return TaskStatus.Success;
    }
}
