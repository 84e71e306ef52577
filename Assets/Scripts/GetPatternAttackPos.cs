/*
 * Writes the player's tile shifted by each attack pattern offset into positionForAttack and always
 * succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using JalveNor.Map;
using JalveNor.Lorvatix.Stats;
using JalveNor.Lorvatix.Feedback;
using JalveNor.Types;

public class GetPatternAttackPos : Action
{
    public SharedVector3IntArray positionForAttack;
    AiSettingsContainer aiSettingsContainer;

    public override TaskStatus OnUpdate()
    {
        if (aiSettingsContainer == null)
            aiSettingsContainer = GetComponent<AiSettingsContainer>();

        Vector3Int playerPos = MapManager.instance.GetPlayer().GetTilePos();

        // A new array is built each update, sized to the pattern. Example: player at (4,0,2) with
        // offset (-1,0,0) gives (3,0,2).
        Vector3Int[] tilemapPositions = new Vector3Int[aiSettingsContainer.AttackPattern.Count];
        for (int i = 0; i < aiSettingsContainer.AttackPattern.Count; i++)
        {
            tilemapPositions[i] = playerPos + aiSettingsContainer.AttackPattern[i];
        }
        positionForAttack.Value = tilemapPositions;
        return TaskStatus.Success;

    }



}
