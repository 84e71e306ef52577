/*
 * Lets behavior tree tasks share one AiSettingsContainer; ToString prints "null" when unset, and a
 * container converts implicitly into the wrapper.
 */
using BehaviorDesigner.Runtime;

[System.Serializable]
public class SharedAiSettingsContainer : SharedVariable<AiSettingsContainer> {
  public override string ToString() { return mValue == null ? "null" : mValue.ToString(); }
  public static implicit operator SharedAiSettingsContainer(AiSettingsContainer value) { return new SharedAiSettingsContainer { mValue = value }; }
}
