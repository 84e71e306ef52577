/// <summary>
/// Phase of an enemy's attack cycle, kept in the tree's shared variable: SetAttackState and
/// SetStateBasedOnCounter write it, IsAttackState branches on it, ChangeAttackEnumOnReset puts it
/// back when the enemy is reset. Stored by index in serialized trees, so new values go at the end.
/// </summary>
public enum ATTACKSTATES
{
    IDLE,
    PREPARE,
    ATTACK,
    COOLDOWN
}
