using UnityEngine;

/// <summary>
/// Marks the tile where the player is placed when the level starts (GameManager.PlacePlayer uses
/// the first one it finds).
/// </summary>
public class PlayerStartPos : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, Vector3.one);
    }
}
