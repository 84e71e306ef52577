/*
 * Receives damage for the player. It scales incoming damage by damageModifier, subtracts the
 * result through PlayerStats, and raises the static OnGotHurt so listeners need no reference to
 * this instance. GetHealth and SetHealth pass straight through to PlayerStats.
 */
using UnityEngine;


public class DamageHandler : MonoBehaviour, IToolDamage {

    public delegate void GotHurt(int ammount, Vector3 myPosition);
    public static GotHurt OnGotHurt;
    [SerializeField] private PlayerStats playerStats;
    private int damageModifier = 1;


    /// <summary>
    /// Always overwrites playerStats with the PlayerStats on the same GameObject, even when a value
    /// was assigned in the Inspector.
    /// </summary>
    private void OnValidate()
    {
        playerStats = GetComponent<PlayerStats>();
    }

    /// <summary>
    /// Bullets that are not enemy bullets do nothing. Health loses the scaled amount, but the event
    /// carries the raw damage: damage 2 with modifier 3 removes 6 and reports 2.
    /// </summary>
    public void GetHitByBullet(bool isEnemyBullet, int damage)
    {
        if (isEnemyBullet)
        {
            int damageToDo = damage * damageModifier;
            playerStats.RemoveHealth(damageToDo);
            OnGotHurt?.Invoke(damage, transform.position);
        }
    }

    /// <summary>
    /// Unlike GetHitByBullet, this reports the scaled amount and also passes the new health to
    /// GameEventManager.
    /// </summary>
    public void RemoveCompleteHealth(int _ammount, GameObject hurter = null)
    {
        int damageToApply = _ammount * damageModifier;
        playerStats.RemoveHealth(damageToApply, hurter);
        OnGotHurt?.Invoke(damageToApply, (transform.position));
        GameEventManager.instance.PlayerGotHurt(playerStats.GetHealth());
    }

    public bool IsPlayer()
    {
        return true;
    }

    public void SetDamageModifier(int modifier)
    {
        damageModifier = modifier;
    }

    public void ResetDamageModifier()
    {
        damageModifier = 1;
    }

    public int GetHealth()
    {
        return playerStats.GetHealth();
    }

    public void SetHealth(int health)
    {
        playerStats.SetHealth(health);
    }
}
