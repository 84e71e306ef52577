/*
 * Shared variable wrapping a SpriteFXTriggers value; ToString prints "null" when unset, and the
 * value converts implicitly into a wrapper.
 */
using BehaviorDesigner.Runtime;

[System.Serializable]
public class SharedSpriteFXTriggers : SharedVariable<SpriteFXTriggers>
{
    public override string ToString() { return mValue == null ? "null" : mValue.ToString(); }
    public static implicit operator SharedSpriteFXTriggers(SpriteFXTriggers value) { return new SharedSpriteFXTriggers { mValue = value }; }
}
