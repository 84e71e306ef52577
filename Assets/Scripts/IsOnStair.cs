/*
 * Succeeds when any entity the map manager lists on the agent's current tile has a Stairs
 * component. The agent's entity is fetched on the first update and cached.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class IsOnStair : Conditional {
    private MapEntity mapEntity;

    public override TaskStatus OnUpdate() {
        if (mapEntity == null) {
            mapEntity = GetComponent<MapEntity>();
        }
        Vector3Int myTilePos = mapEntity.GetTilePos();
        MapEntity[] mapEntities = MapManager.instance.GetEntities(myTilePos);
        
        Stairs stair = null;
        for (int i = 0; i < mapEntities.Length; i++) {
            // Null slots in the returned array are skipped before the component lookup.
            if(mapEntities[i] != null) {
                Stairs curStair = mapEntities[i].GetComponent<Stairs>();
                // The loop does not stop at a match; only whether some stair was found decides the
                // result.
                if (curStair) {
                    stair = curStair;
                }
            }
        }


        

        if (stair != null) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
