using System.Collections;
using UnityEngine;

/// <summary>
/// Describes all objects that are able to be pushed.
/// </summary>
public interface IToolPush
{
    IEnumerator PushMe(Vector3Int pushDir);
    Vector3Int CurrentTilePos();
}
