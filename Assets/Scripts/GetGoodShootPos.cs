/*
 * Behavior tree action that picks a tile to shoot the player from. It scores the current tile,
 * then every walkable tile up to WalkSteps along each move direction. For scoring, the entity is
 * moved onto each candidate with MapManager.MoveEntity and moved straight back. The best tile goes
 * to result, and the task always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class GetGoodShootPos : Action
{
    AiSettingsContainer aiSettings;
    MapEntity myEntity;
    public BehaviorDesigner.Runtime.SharedVector3Int result;
    public override void OnStart()
    {
        if (aiSettings == null)
        {
            aiSettings = GetComponent<AiSettingsContainer>();
        }
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
    }

    public override TaskStatus OnUpdate()
    {
        float bestValue = EvaluatePos(myEntity.GetTilePos());
        Vector3Int bestAim = myEntity.GetTilePos();
        Vector3Int currPos = myEntity.GetTilePos();

        for (int i = 0; i < aiSettings.MoveDirections.Count; i++)
        {
            // A blocked tile does not end a direction here.
            for (int step = 1; step <= aiSettings.WalkSteps; step++)
            {
                Vector3Int aim = currPos + aiSettings.MoveDirections[i] * step;
                if (MapManager.instance.IsWalkableForWalkingEnemy(aim))
                {
                    MapManager.instance.MoveEntity(myEntity, aim);
                    float newValue = EvaluatePos(aim);
                    // Strictly greater means the current tile wins ties, and otherwise the
                    // earliest candidate wins.
                    if (newValue > bestValue)
                    {
                        bestValue = newValue;
                        bestAim = aim;
                    }
                    MapManager.instance.MoveEntity(myEntity, currPos);
                }
            }
        }

        result.Value = bestAim;
        return TaskStatus.Success;

    }


    float EvaluatePos(Vector3Int tilePos)
    {
        float value = 0;
        // Each look direction in which the player is seen within 10 tiles adds 100, and each unit
        // away from distance 10 costs 5. Example: seen in one direction with the player 7 away
        // gives 100 - 15 = 85.
        float distToKeep = 10f;
        foreach (Vector3Int lookDir in aiSettings.LookDirections)
        {
            if (MapManager.instance.CanSeePlayerInDirection(tilePos, lookDir, 10))
            {
                value += 100;
            }
        }
        float distFromKept = Mathf.Abs(MapManager.instance.DistanceToPlayer(tilePos) - distToKeep);
        value -= distFromKept * 5;

        return value;

    }
}
