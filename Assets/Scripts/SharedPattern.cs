/*
 * Pattern is an empty serializable class; SharedPattern wraps it as a behavior tree variable and
 * prints "null" when unset.
 */
using BehaviorDesigner.Runtime;

[System.Serializable]
public class Pattern {

}

[System.Serializable]
public class SharedPattern : SharedVariable<Pattern> {    
  public override string ToString() { return mValue == null ? "null" : mValue.ToString(); }
  public static implicit operator SharedPattern(Pattern value) { return new SharedPattern { mValue = value }; }
}
