// Defines MarkStates
public enum MarkStates
{ 
    DANGER,
    INRANGE,
    OFF
}
