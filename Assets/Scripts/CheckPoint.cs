using UnityEngine;

/// <summary>
/// Empty marker component; no script reads it.
/// </summary>
public class CheckPoint : MonoBehaviour
{

}
