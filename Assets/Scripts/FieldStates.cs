/// <summary>
/// Defines FieldStates
/// </summary>
public enum FieldStates
{ 
    CANWALK,
    Blocked,
    Danger,
    NoInput
}
