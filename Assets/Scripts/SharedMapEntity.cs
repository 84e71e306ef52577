/*
 * Shared variable for a MapEntity; a plain MapEntity converts implicitly into a new wrapper.
 */
using BehaviorDesigner.Runtime;

[System.Serializable]
public class SharedMapEntity : SharedVariable<MapEntity> {
  public static implicit operator SharedMapEntity(MapEntity value) { return new SharedMapEntity { mValue = value }; }
}
