/*
 * Provides a minimal IToolDamage: hits lower a public health counter and log a message. Damage
 * modifiers are accepted but ignored, and nothing happens when health reaches zero.
 */
using UnityEngine;

public class DamageHandlerGeneral : MonoBehaviour, IToolDamage
{
    public int health = 100;

    public int GetHealth()
    {
        return health;
    }

    public bool IsPlayer()
    {
        return false;
    }

    public void RemoveCompleteHealth(int _ammount, GameObject hurter)
    {
        health -= _ammount;
        Debug.Log("OUCH");
    }

    public void ResetDamageModifier()
    {
    }

    public void SetDamageModifier(int modifier)
    {
    }

    public void SetHealth(int _health)
    {
        health = _health;
    }
}
