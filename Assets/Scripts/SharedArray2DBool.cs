/*
 * Shared variable holding an Array2DBool grid for behavior tree tasks; a raw grid converts
 * implicitly into a new wrapper.
 */
using Array2DEditor;
using BehaviorDesigner.Runtime;

[System.Serializable]
public class SharedArray2DBool : SharedVariable<Array2DBool> {
  public override string ToString() { return mValue == null ? "null" : mValue.ToString(); }
  public static implicit operator SharedArray2DBool(Array2DBool value) { return new SharedArray2DBool { mValue = value }; }
}
