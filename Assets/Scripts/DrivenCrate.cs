using System;
using UnityEngine;

/// <summary>
/// A breakable crate: it blocks its tile until tools have dealt its health in damage, then it
/// bursts (OnCrateDestoryed) and frees the tile. A rewind puts a crate that was whole at the last
/// save back in place.
/// </summary>
public class DrivenCrate : MonoBehaviour, IToolDamage, ITempSaveable
{
    public static Action<GameObject> OnCrateDestoryed;

    [SerializeField] private int health = 1;

    private int damageModifier = 1;

    public void RemoveCompleteHealth(int _ammount, GameObject hurter)
    {
        if (health <= 0)
        {
            return;
        }

        health -= _ammount * damageModifier;
        if (health <= 0)
        {
            OnCrateDestoryed?.Invoke(gameObject);
            // An inactive entity no longer counts on its tile.
            gameObject.SetActive(false);
        }
    }

    public bool IsPlayer()
    {
        return false;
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
        return health;
    }

    public void SetHealth(int _health)
    {
        health = _health;
    }

    public object GetSaveInfos()
    {
        return health;
    }

    public void ApplySave(object _infos)
    {
        health = (int)_infos;
        gameObject.SetActive(health > 0);
    }
}
