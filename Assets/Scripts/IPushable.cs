/*
 * Contract for objects that accept a push given as an integer grid vector.
 */
using UnityEngine;

public interface IPushable
{
    public void AddForce(Vector3Int _force);
}
