/*
 * Shared variable holding a Transform array; an array converts implicitly into a new wrapper
 * instance.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

[System.Serializable]
public class SharedTransformArray : SharedVariable<Transform[]> {
  public static implicit operator SharedTransformArray(Transform[] value) { return new SharedTransformArray { mValue = value }; }
}
