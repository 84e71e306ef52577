/*
 * Behavior tree action that picks a tile for a walking enemy to move to. FindBestMove scores the
 * current tile first, then each tile reached by stepping up to WalkSteps times along each move
 * direction; a direction stops at its first tile that is not walkable. EvaluatePosition reads
 * AttackZoneManager state, so the entity is placed on each candidate through MapManager.MoveEntity
 * while it is scored, and it is moved back to its start tile once the search ends. OnUpdate writes
 * the chosen tile to walkAim and succeeds only when that tile differs from the current one.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using JalveNor.Map;
using JalveNor.Visual;



public class GenericChessMovement : Action
{
    MapEntity mapEntity;
    public BehaviorDesigner.Runtime.SharedVector3Int walkAim;
    AiSettingsContainer aiSettingsContainer;
    CombatArea combatArea;



    public Vector3Int FindBestMove()
    {
        Vector3Int bestAim = mapEntity.GetTilePos();
        // Staying put is the baseline score, so a move is chosen only if it scores strictly
        // higher; ties keep the earlier tile.
        float bestValue = EvaluatePosition(mapEntity.GetTilePos());
        Vector3Int tilePos = mapEntity.GetTilePos();
        int walkSteps = aiSettingsContainer.WalkSteps;


        foreach (Vector3Int moveDirection in aiSettingsContainer.MoveDirections)
        {
            for (int step = 1; step <= walkSteps; step++)
            {
                Vector3Int aim = tilePos + moveDirection * step;
                if (!MapManager.instance.IsWalkableForWalkingEnemy(aim)) break;

                // Moves are not undone after each candidate, so the entity hops from tile to tile
                // during the search.
                MapManager.instance.MoveEntity(mapEntity, aim);
                float value = EvaluatePosition(aim);
                if (value > bestValue)
                {
                    bestValue = value;
                    bestAim = aim;
                }
            }

        }
        // Returns the entity to tilePos; without this the search would leave it standing on the
        // last tile it tested.
        MapManager.instance.MoveEntity(mapEntity, tilePos);

        return bestAim;

    }

    /// <summary>
    /// Scores a tile by role. If this enemy's combat area is the only one threatening the player,
    /// the score is 100 plus the distance to the player, so farther tiles win. If the attack
    /// pattern reaches the player's area, the score is 10 plus the distance. Otherwise the distance
    /// is subtracted, which pulls the enemy closer. Each safe player move then costs 2. Example:
    /// sole threat, distance 3, two safe moves gives 100 + 3 - 4 = 99.
    /// </summary>
    float EvaluatePosition(Vector3Int position)
    {
        float value = 0;

        bool combatAreaThreatenPlayer = false;
        int playerAreas = 0;

        foreach (CombatArea area in AttackZoneManager.instance.CombatAreasThreatenPlayer())
        {
            if (area == combatArea) combatAreaThreatenPlayer = true;
            // Counts non-null areas, so the check below holds only when this area is the single
            // threatening one.
            if (area != null) playerAreas++;
        }

        if (combatAreaThreatenPlayer && playerAreas == 1)
        {
            value += 100;
            value += DistToPlayer(position);
        }
        else if (CanAttackNeighbour(position, MapManager.instance.GetCurrentPlayerPos()))
        {
            value += 10;
            value += DistToPlayer(position);
        }
        else
            value -= DistToPlayer(position);




        // position is not passed here, so this term differs between candidates only if the
        // temporary move changes AttackZoneManager's answer.
        int safeMoves = AttackZoneManager.instance.GetSafeMoves(MapManager.instance.GetCurrentPlayerPos());

        value -= safeMoves * 2;

        return value;
    }



    float DistToPlayer(Vector3 position)
    {
        return Vector3.Distance(position, MapManager.instance.GetCurrentPlayerPos());
    }

    /// <summary>
    /// True when some offset in AttackPattern carries basePos exactly onto victimPos.
    /// </summary>
    bool CanAttackField(Vector3Int basePos, Vector3Int victimPos)
    {
        foreach (Vector3Int dir in aiSettingsContainer.AttackPattern)
            if (basePos + dir == victimPos)
                return true;

        return false;
    }

    bool CanAttackNeighbour(Vector3Int basePos, Vector3Int victimPos)
    {
        // Tests every tile that GetArea returns for the victim with size one, and stops at the
        // first tile the pattern can hit.
        Vector3Int[] victimArea = MapManager.instance.GetArea(victimPos, Vector3Int.one).ToArray();

        foreach (Vector3Int pos in victimArea)
        {
            if (CanAttackField(basePos, pos))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Components are looked up once and cached across task restarts.
    /// </summary>
    public override void OnStart()
    {
        if (aiSettingsContainer == null) aiSettingsContainer = GetComponent<AiSettingsContainer>();
        if (mapEntity == null) mapEntity = GetComponent<MapEntity>();
        if (combatArea == null) combatArea = GetComponent<CombatArea>();
    }


    public override TaskStatus OnUpdate()
    {
        walkAim.Value = FindBestMove();

        // Failure means no reachable tile scored better than standing still.
        if (walkAim.Value != mapEntity.GetTilePos()) return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}
