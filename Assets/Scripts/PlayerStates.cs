// Defines playerStates
public enum PlayerStates
{
    Idle,
    Targeting,
    PrepareWalk,
    Fall
}
