/*
 * Keeps the player's stats in one PlayerStatsData and broadcasts every change, both through
 * OnStatsChanged and through typed GameEventManager calls for health, money and XP. Health rises
 * through AddHealth or through loading points converted into whole hearts, and both paths cap it
 * at MaxHealth. Two save paths exist: the persistent one stores the whole PlayerStatsData, and the
 * temporary one stores only health, loading points and max health in TempSave.
 * GameEventManager.instance must exist by Start.
 */
using System;
using UnityEngine;

public class PlayerStats : MonoBehaviour, ICharacterStats, ISave, ITempSaveable
{

    private PlayerStatsData currentStats;
    public System.Action<PlayerStatsData> OnStatsChanged;
    public static System.Action<PlayerStatsData> OnInitialized;
    private int healthAfterDeath = 4;

    //health
    private int pointsNeededForLoading = 4;
    private int currentMaxHealth = 4;
    private int defaultMaxHealth = 4;

    public int PointsNeededForOneHealth { get => currentStats.PointsNeededForLoading;}


    /// <summary>
    /// Builds the data from healthAfterDeath, pointsNeededForLoading and currentMaxHealth. Because
    /// this runs on every enable, disabling and re-enabling the object discards the current stats.
    /// </summary>
    private void OnEnable()
    {
        currentStats = new PlayerStatsData(healthAfterDeath, 0, 0, 0, pointsNeededForLoading, currentMaxHealth);
    }

    private void Start()
    {
        SetMaxHealth(currentStats.MaxHealth);
        GameEventManager.instance.PlayerSpawned(currentStats, gameObject);
        GameEventManager.instance.HealthAdded(currentStats);
        GameEventManager.instance.MoneyChanged(currentStats.Money);

    }

    public int GetHealth()
    {
        return currentStats.Health;
    }

    public void SetHealth(int _health)
    {
        currentStats.Health = _health;
        OnStatsChanged?.Invoke(currentStats);
        GameEventManager.instance.HealthAdded(currentStats);
    }

    public void SetMaxHealth (int _health)
    {
        currentStats.MaxHealth = _health;
        OnStatsChanged?.Invoke(currentStats);
        GameEventManager.instance.HealthAdded(currentStats);
    }

    public void ResetMaxHealth()
    {
        currentStats.MaxHealth = defaultMaxHealth;
        OnStatsChanged?.Invoke(currentStats);
        GameEventManager.instance.HealthAdded(currentStats);
    }

    /// <summary>
    /// Health can go negative. Every call that ends at or below zero reports PlayerDied, and it
    /// does so before OnStatsChanged fires.
    /// </summary>
    public void RemoveHealth(int _ammount, GameObject hurter = null)
    {
        currentStats.Health -= _ammount;
        GameEventManager.instance.HealthRemoved(currentStats);
        if (currentStats.Health <= 0)
        {
            GameEventManager.instance.PlayerDied(gameObject, hurter);
        }
        OnStatsChanged?.Invoke(currentStats);
    }


    public void SetStartHealthAfterDeath()
    {
        SetHealth(healthAfterDeath);
    }



    /// <summary>
    /// False when health was already full.
    /// </summary>
    public bool AddHealth(int _ammount)
    {
        // added is measured before adding. Example: health 3, max 4, adding 2 gives 5, which is
        // clamped to 4; loading points are cleared and HealthAddeFailed fires, yet the method
        // returns true because there was room.
        bool added = currentStats.Health < currentStats.MaxHealth;
        currentStats.Health += _ammount;
        if (currentStats.Health > currentStats.MaxHealth)
        {
            currentStats.Health = currentStats.MaxHealth;
            currentStats.HealthLoadingPoints = 0;
            GameEventManager.instance.HealthAddeFailed();

        }
        else
        {
            GameEventManager.instance.HealthAdded(currentStats);

        }
        OnStatsChanged?.Invoke(currentStats);
        return added;
    }



    /// <summary>
    /// Example: 4 points needed, 3 held plus 6 added gives 9, so heartsToAdd is 2, health rises by
    /// 2 and 1 point remains. If that passes max, health is clamped and the points reset to 0.
    /// Always returns true.
    /// </summary>
    public bool AddHealthLoadingPoints( int amount)
    {
        currentStats.HealthLoadingPoints += amount;
        if (currentStats.HealthLoadingPoints >= currentStats.PointsNeededForLoading)
        {
            var heartsToAdd = currentStats.HealthLoadingPoints / currentStats.PointsNeededForLoading;
            currentStats.Health += heartsToAdd;
            currentStats.HealthLoadingPoints -= heartsToAdd * currentStats.PointsNeededForLoading;
        }
        if (currentStats.Health > currentStats.MaxHealth)
        {
            currentStats.Health = currentStats.MaxHealth;
            currentStats.HealthLoadingPoints = 0;
            GameEventManager.instance.HealthAddeFailed();
        }
        else
        {
            GameEventManager.instance.HealthAdded(currentStats);
        }
        OnStatsChanged?.Invoke(currentStats);
        return true;     
    }

    public int GetCurrentHealthLP()
    {
        return currentStats.HealthLoadingPoints;
    }
    
    public void AddMoney(int _moneyToAdd)
    {
        currentStats.Money += _moneyToAdd;
        GameEventManager.instance.MoneyChanged(currentStats.Money);
    }

    public int GetMoney()
    {
        return currentStats.Money;
    }

    public void SetMoney(int _money)
    {
        currentStats.Money = _money;
        GameEventManager.instance.MoneyChanged(currentStats.Money);
    }

    public void AddXP(int _xpToAdd)
    {
        currentStats.XP += _xpToAdd;
        GameEventManager.instance.XPAdded(currentStats.XP);
    }

    public void RemoveXP(int _xpToRemove)
    {
        currentStats.XP -= _xpToRemove;
        GameEventManager.instance.XPRemoved(currentStats.XP);
    }

    public int GetXP()
    {
        return currentStats.XP;
    }

    /// <summary>
    /// Unlike AddXP and RemoveXP, this raises no event.
    /// </summary>
    public void SetXP(int xp)
    {
       currentStats.XP = xp;
    }

    public bool CanCollect()
    {
        return true;
    }

    /// <summary>
    /// Restores money, then health, then loading points through AddHealthLoadingPoints, so saved
    /// points can turn into hearts and are capped by the current max. MaxHealth is not restored
    /// here.
    /// </summary>
    public void RestorePersistentState(object state)
    {
        PlayerStatsData characterSave = (PlayerStatsData)state;
        SetMoney(characterSave.Money);
        SetHealth(characterSave.Health);
        AddHealthLoadingPoints(characterSave.HealthLoadingPoints);
        SetXP(characterSave.XP);
    }

    public object CapturePersistantState()
    {
        return currentStats;
    }

    public object GetSaveInfos()
    {
        return new TempSave(GetHealth(), GetCurrentHealthLP(), currentStats.MaxHealth);
    }

    /// <summary>
    /// Writes the fields directly, with no clamping and no death check. It raises HealthAdded even
    /// if health went down.
    /// </summary>
    public void ApplySave(object _infos)
    {
        TempSave save = (TempSave)_infos;
        currentStats.Health = save.health;
        currentStats.HealthLoadingPoints = save.loadingPoints;
        currentStats.MaxHealth = save.maxHealth;
        GameEventManager.instance.HealthAdded(currentStats);

        OnStatsChanged?.Invoke(currentStats);
    }


    /// <summary>
    /// Holds the snapshot that GetSaveInfos returns and ApplySave casts back.
    /// </summary>
    private struct TempSave
    {
        public int health;
        public int loadingPoints;
        public int maxHealth;
        
         public TempSave(int health, int loadingPoints, int maxHealth)
        {
            this.health = health;
            this.loadingPoints = loadingPoints;
            this.maxHealth = maxHealth;
        }
    }
}
