/*
 * Behavior tree action that picks a one-step neighbour tile from which the attack pattern reaches
 * the player. If no such tile exists, it picks the step that brings the pattern closest to a
 * target. The origin is startPos when it is set, otherwise the entity's tile, and DistanceToTarget
 * measures to startPos when set, otherwise to the player. OnStart caches components and sizes
 * possiblePositions, and OnUpdate fills it with walkable neighbours and writes movePos and
 * moveDir. The task fails only when no neighbour improves on the origin.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using JalveNor.Map;
using JalveNor.Lorvatix.Stats;
using JalveNor.Lorvatix.Feedback;
using JalveNor.Types;

public class GetBestPosForPatternAttack : Action
{
    /// <summary>
    /// The default size of 10 is kept when it is large enough; only the first index entries are
    /// valid in each update.
    /// </summary>
    public Vector3Int[] possiblePositions = new Vector3Int[10];
    public SharedVector3Int movePos;
    public SharedVector3Int moveDir;
    MapEntity myEntity;
    AiSettingsContainer aiSettingsContainer;
    public BehaviorDesigner.Runtime.SharedVector3Int startPos;


    public override void OnStart()
    {

        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
            if (myEntity == null) Debug.LogError("Warning Do MapEntity Component attached to " + transform.name);
        }
        if (aiSettingsContainer == null)
        {
            aiSettingsContainer = GetComponent<AiSettingsContainer>();
        }
        // Without this resize, more walkable neighbours than slots would overrun the array in
        // OnUpdate.
        if (possiblePositions.Length < aiSettingsContainer.MoveDirections.Count)
        {
            possiblePositions = new Vector3Int[aiSettingsContainer.MoveDirections.Count];
        }
    }

    /// <summary>
    /// Returns the smallest distance from any pattern-shifted tile to the target, so 0 means the
    /// pattern lands on it. Example: pos (2,0,0) with offset (1,0,0) and target (3,0,0) gives 0.
    /// </summary>
    float EvaluateAttackPos(Vector3Int pos, List<Vector3Int> attackPattern)
    {
        float bestDist = float.MaxValue;
        for (int i = 0; i < attackPattern.Count; i++)
        {
            Vector3Int targetPos = pos + attackPattern[i];
            float dist = DistanceToTarget(targetPos);
            if (dist < bestDist)
            {
                bestDist = dist;
            }
        }
        return bestDist;
    }

    float DistanceToTarget(Vector3Int position)
    {
        float dist;
        // IsNone is true when the shared variable is not set in the tree.
        if (startPos.IsNone)
            dist = Vector3.Distance(position, MapManager.instance.GetPlayer().GetTilePos());
        else
            dist = Vector3.Distance(position, startPos.Value);
        return dist;
    }
    /// <summary>
    /// Always tests against the player's tile, even when startPos is set.
    /// </summary>
    bool CanAttackOnPos(Vector3Int position)
    {
        foreach (Vector3Int dir in aiSettingsContainer.AttackPattern)
        {
            if (position + dir == MapManager.instance.GetPlayer().GetTilePos()) return true;
        }
        return false;
    }

    public override TaskStatus OnUpdate()
    {

        Vector3Int originPos = myEntity.GetTilePos();
        if (!startPos.IsNone)
        {
            originPos = startPos.Value;
        }

        float distanceToTarget = EvaluateAttackPos(originPos, aiSettingsContainer.AttackPattern);
        bool alreadyCanAttack = CanAttackOnPos(originPos);
        float alreadyDistanceToTarget = Vector3.Distance(originPos, MapManager.instance.GetPlayer().GetTilePos());

        movePos.Value = originPos;
        moveDir.Value = Vector3Int.zero;



        // Tiles have integer coordinates, so below 0.5 means an exact hit; the task succeeds in
        // place with a zero direction.
        if (distanceToTarget < 0.5f)
            return TaskStatus.Success;



        // index counts how many entries of possiblePositions were filled in this update.
        int index = 0;
        for (int i = 0; i < aiSettingsContainer.MoveDirections.Count; i++)
        {
            Vector3Int aim = originPos + aiSettingsContainer.MoveDirections[i];
            if (MapManager.instance.IsWalkableForWalkingEnemy(aim))
            {
                possiblePositions[index] = aim;
                index++;
            }
        }

        List<Vector3Int> possibleAttackPos = new List<Vector3Int>();
        for (int i = 0; i < index; i++)
        {
            if (CanAttackOnPos(possiblePositions[i]))
            {
                possibleAttackPos.Add(possiblePositions[i]);
            }
        }

        Debug.Log("possible attack pos " + possibleAttackPos.Count);
        // Among tiles that can attack the player, the one farthest from the player wins; >= lets
        // later ties replace earlier ones. Example: candidates at distances 1 and 2 choose the one
        // at 2.
        if (possibleAttackPos.Count > 0)
        {
            Vector3Int choosenAttackPos = possibleAttackPos[0];
            float bestDist = float.MinValue;

            foreach (Vector3Int attackpos in possibleAttackPos)
            {
                float dist = Vector3.Distance(MapManager.instance.GetPlayer().GetTilePos(), attackpos);

                Debug.Log("Distance to player: " + dist);
                if (dist >= bestDist)
                {
                    choosenAttackPos = attackpos;
                    bestDist = dist;

                    Debug.Log("choose " + choosenAttackPos + " distance " + bestDist);

                }
                else
                    Debug.Log("Not took " + attackpos);
            }

            // Staying is preferred when the origin can already attack and is at least as far from
            // the player as the best candidate.
            if (alreadyCanAttack && alreadyDistanceToTarget >= bestDist)
            {
                movePos.Value = originPos;
                moveDir.Value = Vector3Int.zero;
            }
            else
            {
                movePos.Value = choosenAttackPos;
                // Measured from the entity's actual tile, not from originPos, so with startPos set
                // this can span more than one step.
                moveDir.Value = choosenAttackPos - myEntity.GetTilePos();
            }
            return TaskStatus.Success;
        }

        Vector3Int bestMovePos = originPos;
        Vector3Int bestDir = Vector3Int.zero;
        // Fallback search. Tiles whose pattern hits the target beat all others, and among those
        // the one farthest from the target wins. Otherwise the smallest pattern distance wins,
        // with ties going to the larger distance from the target.
        float bestDistanceToTargetWalkableDir = float.MaxValue;
        float bestDistanceToOwnTarget = float.MinValue;

        bool foundAttackPos = false;

        for (int i = 0; i < index; i++)
        {
            Vector3Int pos = possiblePositions[i];
            float distToAttackTarget = EvaluateAttackPos(pos, aiSettingsContainer.AttackPattern);
            float distToOwnTarget = DistanceToTarget(pos);

            if (distToAttackTarget < 0.5f)
            {
                if (!foundAttackPos || distToOwnTarget > bestDistanceToOwnTarget)
                {
                    foundAttackPos = true;
                    bestMovePos = pos;
                    bestDir = pos - originPos;
                    bestDistanceToOwnTarget = distToOwnTarget;
                }
            }
            else
            {
                if (!foundAttackPos)
                {
                    // Skipped once any hitting tile has been found, so a hitting tile is never
                    // replaced by a closer-scoring non-hitting one.
                    if (distToAttackTarget < bestDistanceToTargetWalkableDir || (distToAttackTarget == bestDistanceToTargetWalkableDir && distToOwnTarget > bestDistanceToOwnTarget))
                    {
                        bestDistanceToTargetWalkableDir = distToAttackTarget;
                        bestDistanceToOwnTarget = distToOwnTarget;
                        bestMovePos = pos;
                        bestDir = pos - originPos;
                    }
                }
            }
        }
        movePos.Value = bestMovePos;
        moveDir.Value = bestDir;


        // movePos and moveDir are written even on Failure; failure means no neighbour reduced the
        // pattern's distance below the origin's.
        if (foundAttackPos || bestDistanceToTargetWalkableDir < distanceToTarget) return TaskStatus.Success;
        return TaskStatus.Failure;

    }
}
