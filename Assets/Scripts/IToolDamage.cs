using UnityEngine;

/// <summary>
/// IToolDamage describes all objects that are able to lose health.
/// </summary>
public interface IToolDamage
{
    void RemoveCompleteHealth(int _ammount, GameObject hurter);
    bool IsPlayer();
    void SetDamageModifier(int modifier);
    void ResetDamageModifier();
    int GetHealth();
    void SetHealth(int health);
}
