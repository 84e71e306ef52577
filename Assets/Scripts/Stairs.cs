using UnityEngine;

/// <summary>
/// Marks a MapEntity as stairs: the tile it stands on is grounded (MapManager.IsGrounded) and
/// IsOnStair finds it there. Stairs are walked onto, so their MapEntity is not solid.
/// </summary>
[RequireComponent(typeof(MapEntity))]
public class Stairs : MonoBehaviour
{
}
