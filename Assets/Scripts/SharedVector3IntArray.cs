/*
 * Shared variable holding a Vector3Int array; ToString gives the array's type name rather than its
 * elements, or "null" when unset. Vector3IntArray is an empty serializable class.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

[System.Serializable]
public class Vector3IntArray { }

[System.Serializable]
public class SharedVector3IntArray : SharedVariable<Vector3Int[]> {
  public override string ToString() { return mValue == null ? "null" : mValue.ToString(); }
  public static implicit operator SharedVector3IntArray(Vector3Int[] value) { return new SharedVector3IntArray { mValue = value }; }
}
