/*
 * Holds enemy health and raises the events that other enemy components listen to. SetInitHealth
 * must run first: it sets both start and current health and initializes the bar. A hit goes
 * through RemoveCompleteHealth and ends in HandleLife. At zero or below, HandleLife raises
 * OnDestroyed, OnNoMoreHealth and OnDied in that order, and reports the kill to GameEventManager
 * while playing unless sendDieEvent is false. Current health is saved and restored as a boxed int.
 */
using System;
using UnityEngine;

public class DamageHandlerEnemy : MonoBehaviour, IToolDamage, ITempSaveable
{

    [SerializeField] private HealthBar bar;
    public System.Action OnNoMoreHealth;
    public delegate void HealthChanged(int currentHealth);
    public HealthChanged OnGotHit;
    private int currentHEalth;
    public System.Action OnDestroyed;
    public System.Action<int> OnGotHurt;
    public System.Action OnHealthIncreased;
    public System.Action OnDied;
    private int initHealth;
    private int damageModifier = 1;
    private bool isActive = true;
    public bool sendDieEvent = true;

    public int CurrentHEalth { get => currentHEalth; }
    public int InitHealth { get => initHealth; }


    public void SetInitHealth(int health)
    {
        initHealth = health;
        currentHEalth = initHealth;
        bar.Init(currentHEalth);
    }

    public void RemoveCompleteHealth(int _ammount, GameObject hurter = null)
    {
        if (!isActive)
        {
            return;
        }
        // Requires a MapEntity on the same GameObject; when that entity is not solid, the hit is
        // ignored entirely.
        if (!GetComponent<MapEntity>().IsSolid)
        {
            return;
        }
        var hurtAmmount = _ammount * damageModifier;

        currentHEalth -= hurtAmmount;
        bar.UpdateBar(currentHEalth);
        OnGotHit?.Invoke(currentHEalth);
        CamShake.instance.Shake(0.3f, 0.3f);
        // Death events fire before OnGotHurt. OnGotHurt receives the raw _ammount, not the scaled
        // value: 2 with modifier 2 lowers health by 4 but reports 2.
        HandleLife();
        OnGotHurt?.Invoke(_ammount);
    }

    public void ResetHealth()
    {
        currentHEalth = initHealth;
        bar.UpdateBar(currentHEalth);
        OnHealthIncreased?.Invoke();
    }

    public void TriggerDeath()
    {
        currentHEalth = 0;
        HandleLife();
    }

    /// <summary>
    /// There is no dead flag, so every call made while health is at or below zero raises the death
    /// events again.
    /// </summary>
    private void HandleLife()
    {
        if (currentHEalth <= 0)
        {
            bar.Hide();
            OnDestroyed?.Invoke();
            OnNoMoreHealth?.Invoke();
            OnDied?.Invoke();

            if (Application.isPlaying && sendDieEvent)
            {
                GameEventManager.instance.KilledEnemy(this.gameObject);
            }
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

    public void SetActive(bool active)
    {
        isActive = active;
    }

    public bool IsDead()
    {
        return currentHEalth <= 0;
    }

    public object GetSaveInfos()
    {
        return currentHEalth;
    }

    /// <summary>
    /// _infos must be a boxed int, as produced by GetSaveInfos; any other type makes the cast
    /// throw.
    /// </summary>
    public void ApplySave(object _infos)
    {
        if (_infos == null)
        {
            Debug.LogError("no infos for" + transform.name);
            return;
        }
        SetHealth((int)_infos);
    }

    public int GetHealth()
    {
        return currentHEalth;
    }

    /// <summary>
    /// Raises OnHealthIncreased only when the new value is higher. It does not call HandleLife, so
    /// setting 0 raises no death events.
    /// </summary>
    public void SetHealth(int health)
    {
        if (health > currentHEalth)
        {
            OnHealthIncreased?.Invoke();
        }

        currentHEalth = health;
        bar.UpdateBar(currentHEalth);
    }
}
