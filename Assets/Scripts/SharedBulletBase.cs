/*
 * Shared variable carrying a BulletBase between tasks; ToString shows "null" while no bullet is
 * set.
 */
using BehaviorDesigner.Runtime;

[System.Serializable]
public class SharedBulletBase : SharedVariable<BulletBase> {
  public override string ToString() { return mValue == null ? "null" : mValue.ToString(); }
  public static implicit operator SharedBulletBase(BulletBase value) { return new SharedBulletBase { mValue = value }; }
}
