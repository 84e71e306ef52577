using UnityEngine;

/// <summary>
/// Empty marker component; nothing in the shown code reads it.
/// </summary>
public class CheckPoint : MonoBehaviour
{

}
