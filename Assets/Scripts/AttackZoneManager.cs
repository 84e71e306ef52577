using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows every enemy's CombatArea (enemies register in DrivenBehaviour.Init) and answers where the
/// player is in danger: for the walk preview, and for enemies that judge a move by how many safe
/// moves the player keeps.
/// </summary>
public class AttackZoneManager : MonoBehaviour
{
    public static AttackZoneManager instance;

    private List<CombatArea> combatAreas = new List<CombatArea>();

    private static readonly Vector3Int[] playerMoves =
    {
        Vector3Int.forward, Vector3Int.right, Vector3Int.back, Vector3Int.left
    };

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Enemies without a CombatArea threaten no tile here; registering twice counts once.
    /// </summary>
    public void RegisterEnemy(GameObject enemy)
    {
        CombatArea area = enemy.GetComponent<CombatArea>();
        if (area != null && !combatAreas.Contains(area))
        {
            combatAreas.Add(area);
        }
    }

    /// <summary>
    /// A live enemy's attack pattern covers the tile.
    /// </summary>
    public bool DangerForPlayer(Vector3Int tilePos)
    {
        foreach (CombatArea area in combatAreas)
        {
            if (area != null && area.Threatens(tilePos))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Of the four steps from the tile, how many lead onto walkable ground out of every attack
    /// pattern.
    /// </summary>
    public int GetSafeMoves(Vector3Int playerPos)
    {
        int safeMoves = 0;
        foreach (Vector3Int move in playerMoves)
        {
            Vector3Int target = playerPos + move;
            if (MapManager.instance.IsWalkable(target) && MapManager.instance.IsGrounded(target) && !DangerForPlayer(target))
            {
                safeMoves++;
            }
        }
        return safeMoves;
    }

    /// <summary>
    /// The areas of live enemies that cover the player's tile now.
    /// </summary>
    public IEnumerable<CombatArea> CombatAreasThreatenPlayer()
    {
        Vector3Int playerPos = MapManager.instance.GetCurrentPlayerPos();
        foreach (CombatArea area in combatAreas)
        {
            if (area != null && area.Threatens(playerPos))
            {
                yield return area;
            }
        }
    }
}
