/*
 * Chooses this entity's next tile with an alpha-beta minimax search against the player. The search
 * runs on map tiles, with both sides stepping to any of the eight horizontal neighbours that pass
 * the walking-enemy walkability test. OnUpdate refreshes the entity's attack pattern from
 * AiSettingsContainer and then, depending on who can hit whom, either writes a chosen tile to
 * bestMove or fails. GetBestMove scores each first step with Minimax, which recurses through
 * alternating player and AI plies and scores leaves with EvaluateBoard. visitedPositions is shared
 * across the whole search and holds only the AI tiles on the current path.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class MinMaxAi : Action
{
    public int turnThreshold = 3;
    public int searchDepth = 3;
    public SharedVector3Int bestMove;
    /// <summary>
    /// The player is assumed to hit any of the eight tiles around it on its own level. These are
    /// the same eight offsets GetPossibleMoves walks.
    /// </summary>
    public Vector3Int[] playerAttackPattern = new Vector3Int[]
    {
        Vector3Int.left, Vector3Int.right, new Vector3Int(0, 0, 1), new Vector3Int(0, 0, -1),
        new Vector3Int(1, 0, 1), new Vector3Int(1, 0, -1), new Vector3Int(-1, 0, 1), new Vector3Int(-1, 0, -1)
    };

    /// <summary>
    /// Holds only the AI tiles on the active search path, as Minimax adds and removes them.
    /// </summary>
    private HashSet<Vector3Int> visitedPositions = new HashSet<Vector3Int>();
    /// <summary>
    /// Refreshed at the start of each OnUpdate, before any search, because EvaluateBoard and
    /// IsGameOver read it.
    /// </summary>
    private Vector3Int[] myAttackPattern;

    private MapEntity myEntity;
    private AiSettingsContainer settingsContainer;

    public override TaskStatus OnUpdate()
    {
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
        if (settingsContainer == null)
        {
            settingsContainer = GetComponent<AiSettingsContainer>();
        }

        Vector3Int victimPos = MapManager.instance.GetPlayer().GetTilePos();
        Vector3Int myPos = myEntity.GetTilePos();

        myAttackPattern = settingsContainer.AttackPattern.ToArray();

        // When the player can reach the AI's current tile, the AI always searches for a move, even
        // if it could also strike back from where it stands.
        if (CanAttack(victimPos, myEntity.GetTilePos(), playerAttackPattern))
        {
            bestMove.Value = GetBestMove(myPos, victimPos);
            Debug.Log($"Bester Zug : {bestMove.Value}");

            return TaskStatus.Success;
        }
        // The AI is out of reach and can hit the player from here, so the task fails and bestMove
        // keeps its previous value.
        if (CanAttack(myEntity.GetTilePos(), victimPos, myAttackPattern))
        {
            return TaskStatus.Failure;
        }
        bestMove.Value = GetBestMove(myPos, victimPos);
        Debug.Log($"Bester Zug : {bestMove.Value}");
        return TaskStatus.Success;
    }

    /// <summary>
    /// Every walkable neighbour is scored with the player moving first. Equal top scores are
    /// collected and one is picked at random, because Random.Range with ints excludes the upper
    /// bound. With no walkable neighbour, the AI's own tile is returned.
    /// </summary>
    public Vector3Int GetBestMove(Vector3Int aiPos, Vector3Int victimPos)
    {
        int bestValue = int.MinValue;

        List<Vector3Int> bestMoves = new List<Vector3Int>();

        foreach (var move in GetPossibleMoves(aiPos))
        {
            // Starting at int.MinValue and int.MaxValue gives each root move a full alpha-beta
            // window. With searchDepth 3, the plies run player, AI, player, and the board is
            // evaluated after the third.
            int moveValue = Minimax(move, victimPos, searchDepth, false, int.MinValue, int.MaxValue, 1);

            if (moveValue > bestValue)
            {
                bestValue = moveValue;
                bestMoves.Clear();
                bestMoves.Add(move);
            }
            else if (moveValue == bestValue)
            {
                bestMoves.Add(move);
            }
        }

        if (bestMoves.Count > 0)
        {
            return bestMoves[Random.Range(0, bestMoves.Count)];
        }

        return aiPos;
    }

    /// <summary>
    /// The maximizing branch expands the AI's moves and the minimizing branch expands the player's.
    /// Each recursion lowers depth by one. A node with no legal moves returns int.MinValue when
    /// maximizing and int.MaxValue when minimizing.
    /// </summary>
    private int Minimax(Vector3Int aiPosition, Vector3Int victimPosition, int depth, bool isMaximizingAi, int alpha, int beta, int turnCounter)
    {
        // Tiles the AI moved from on the current search path are on visitedPositions, and moving
        // back to one scores -200, which discourages loops.
        if (visitedPositions.Contains(aiPosition))
        {
            return -200; // Penalize revisiting positions
        }

        // A position where the AI can already hit the player ends the branch early and is scored
        // as it stands.
        if (depth == 0 || IsGameOver(aiPosition, victimPosition))
        {
            return EvaluateBoard(aiPosition, victimPosition);
        }

        // Added before the AI's moves and removed on every return path, so the set only holds the
        // active path. The player's replies leave the AI on its tile, so they add nothing.
        if (isMaximizingAi) visitedPositions.Add(aiPosition);

        if (isMaximizingAi)
        {
            int maxEval = int.MinValue;
            foreach (Vector3Int move in GetPossibleMoves(aiPosition))
            {
                int eval = Minimax(move, victimPosition, depth - 1, false, alpha, beta, turnCounter + 1);
                maxEval = Mathf.Max(maxEval, eval);
                alpha = Mathf.Max(alpha, eval);
                // The minimizing player already has a reply no better than alpha, so the rest of
                // the AI's moves cannot change the result and are skipped.
                if (beta <= alpha)
                {
                    break;
                }
            }
            visitedPositions.Remove(aiPosition);
            return maxEval;
        }
        else
        {
            int minEval = int.MaxValue;
            // The player's replies use the same walkability rule as the AI, and the AI stays on
            // its tile during them.
            foreach (Vector3Int move in GetPossibleMoves(victimPosition))
            {
                int eval = Minimax(aiPosition, move, depth - 1, true, alpha, beta, turnCounter + 1);
                minEval = Mathf.Min(minEval, eval);
                beta = Mathf.Min(beta, eval);
                if (beta <= alpha)
                {
                    break;
                }
            }

            visitedPositions.Remove(aiPosition);
            return minEval;
        }
    }

    /// <summary>
    /// Scores a leaf from the AI's side. Exposure to the player dominates at -2000, an attack
    /// chance adds 100, and a tile with no exits loses 100. Only when these sum to zero does the
    /// raw distance become the score.
    /// </summary>
    private int EvaluateBoard(Vector3Int aiPosition, Vector3Int victimPos)
    {
        // Manhattan distance on x and z only, ignoring height. The AI at (0,0,0) and the player at
        // (3,0,1) give 4.
        int distance = Mathf.Abs(aiPosition.x - victimPos.x) + Mathf.Abs(aiPosition.z - victimPos.z);

        int score = 0;

        // Penalize if the victim can attack this position
        if (CanAttack(victimPos, aiPosition, playerAttackPattern))
        {
            score -= 2000;
            Debug.Log("CAN BE ATTACKED ON " + aiPosition.ToString());
        }

        // Reward if the Ai can attack the victim
        if (CanAttack(aiPosition, victimPos, myAttackPattern))
        {
            score += 100;
        }

        // Penalize visiting the same positions
        if (visitedPositions.Contains(aiPosition))
        {
            score -= 50;
        }

        // If there are no possible moves, treat the position as a dead-end
        if (GetPossibleMoves(aiPosition).Count == 0)
        {
            score -= 100;
        }

        // In the neutral case a larger distance scores higher, so the AI prefers to stay farther
        // away. A sum of +100 and -100 also lands here and is replaced by the distance.
        if (score == 0)
        {
            score = distance;
        }

        return score;
    }

    /// <summary>
    /// The attacker hits the target when any offset added to its tile lands exactly on the target
    /// tile, including y. An empty pattern never hits.
    /// </summary>
    private bool CanAttack(Vector3Int attackerPos, Vector3Int targetPos, Vector3Int[] attackPattern)
    {
        foreach (var dir in attackPattern)
        {
            if ((attackerPos + dir).Equals(targetPos))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Neighbours are always produced in this fixed order, which fixes the order Minimax tries them
    /// and therefore which branches alpha-beta prunes.
    /// </summary>
    private List<Vector3Int> GetPossibleMoves(Vector3Int currentPosition)
    {
        List<Vector3Int> moves = new List<Vector3Int>();

        Vector3Int[] directions = new Vector3Int[]
        {
        Vector3Int.left, Vector3Int.right, new Vector3Int(0, 0, 1), new Vector3Int(0, 0, -1),
        new Vector3Int(1, 0, 1), new Vector3Int(1, 0, -1), new Vector3Int(-1, 0, 1), new Vector3Int(-1, 0, -1)
        };

        foreach (Vector3Int dir in directions)
        {
            Vector3Int next = currentPosition + dir;
            if (MapManager.instance.IsWalkableForWalkingEnemy(next))
            {
                moves.Add(next);
            }
        }

        return moves;
    }
    /// <summary>
    /// The search treats a position as finished once the AI can strike the player with its own
    /// pattern.
    /// </summary>
    private bool IsGameOver(Vector3Int aiPos, Vector3Int victimPos)
    {
        return CanAttack(aiPos, victimPos, myAttackPattern);
    }
}
