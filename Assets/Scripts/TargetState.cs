// Defines TargetStates
public enum TargetState
{ 
    RUNNING,
    TARGETVALID,
    NOVALIDTARGET
}
