/// <summary>
/// Three foreshadow kinds, IDLE, CHASE and ATTACK; IDLE is the zero default value.
/// </summary>
public enum ForeShadowTypes
{
    IDLE,
    CHASE,
    ATTACK
}
