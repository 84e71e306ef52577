/*
 * Action that spawns driven entities from this object's AISpawnablePool at each SpawnPattern
 * offset around the entity's current tile. Tiles that fail the walking-enemy walkability test are
 * skipped. The three components are looked up lazily and cached, and the task always succeeds,
 * even when nothing was spawned.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class PatternSpawn : Action
{
    AiSettingsContainer aiSettingsContainer;

    MapEntity myEntity;
    public SpriteFXTriggers spriteFX;
    AISpawnablePool pool;
    public ParticleSystem particleFX;
    public override void OnStart()
    {

    }

    public override TaskStatus OnUpdate()
    {
        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
        if (pool == null)
        {
            pool = GetComponent<AISpawnablePool>();
        }

        List<Vector3Int> usedPositions = aiSettingsContainer.SpawnPattern;

        for (int i = 0; i < usedPositions.Count; i++)
        {
            // The tile is reread on every iteration, and each offset is relative to it, so (1,0,0)
            // from (2,0,2) targets (3,0,2).
            Vector3Int pos = myEntity.GetTilePos() + usedPositions[i];

            if (MapManager.instance.IsWalkableForWalkingEnemy(pos))
            {
                pool.SpawnDriven(pos);
            }
        }
        return TaskStatus.Success;
    }
}
