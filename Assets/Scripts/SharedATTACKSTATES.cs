/*
 * Behavior Designer shared variable wrapping an ATTACKSTATES value; the implicit conversion lets a
 * plain value be assigned directly.
 */
using BehaviorDesigner.Runtime;

[System.Serializable]
public class SharedATTACKSTATES : SharedVariable<ATTACKSTATES>
{
    public override string ToString() { return mValue == null ? "null" : mValue.ToString(); }
    public static implicit operator SharedATTACKSTATES(ATTACKSTATES value) { return new SharedATTACKSTATES { mValue = value }; }
}
