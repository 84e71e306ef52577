/*
 * Shared variable for a BombBase, with implicit conversion from the plain value.
 */
using BehaviorDesigner.Runtime;

[System.Serializable]
public class SharedBombBase : SharedVariable<BombBase> {
  public static implicit operator SharedBombBase(BombBase value) { return new SharedBombBase { mValue = value }; }
}
