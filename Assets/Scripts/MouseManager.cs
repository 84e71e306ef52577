using UnityEngine;

/// <summary>
/// Scene object the player's ToolUserPlayer keeps a reference to (serialized field). The game reads
/// the mouse through InputUpdate and CustomStructs.CustomInput, so nothing is asked of it here.
/// </summary>
public class MouseManager : MonoBehaviour
{
}
