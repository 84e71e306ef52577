/*
 * This struct holds a player's six integer stats in private fields, set all at once by the
 * constructor and exposed through plain get/set properties. No property clamps or cross-checks its
 * value, so Health can go above MaxHealth or below zero.
 */
using System;
using UnityEngine;

[System.Serializable]
public struct PlayerStatsData
{
    private int health;
    private int money;
    private int healthLoadingPoints;
    private int xp;
    private int pointsNeededForLoading;
    private int maxHealth;

    /// <summary>
    /// The parameter order (health, healthLoadingPoints, money, ...) differs from the field order,
    /// and all parameters are ints, so swapped arguments compile without error. For example, new
    /// PlayerStatsData(100, 0, 50, 0, 10, 100) gives Health 100, HealthLoadingPoints 0 and Money
    /// 50.
    /// </summary>
    public PlayerStatsData(int health, int healthLoadingPoints, int money, int xp, int pointsNeededForLoading, int maxHealth)
    {
        this.health = health;
        this.money = money;
        this.healthLoadingPoints = healthLoadingPoints;
        this.xp = xp;
        this.pointsNeededForLoading = pointsNeededForLoading;
        this.maxHealth = maxHealth;
        
    }

    
    public int Health
    {
        get
        {
            return health;
        }
        set
        {
           health = value;
        }
    }
    public int Money
    {
        get
        {
            return money;
        }
        set
        {
            money = value;
        }
    }
    public int HealthLoadingPoints
    {
        get
        {
            return healthLoadingPoints;
        }
        set
        {
            healthLoadingPoints = value;
        }
    }
    public int XP
    {
        get
        {
            return xp;
        }
        set
        {
            xp = value;
        }
    }
    public int PointsNeededForLoading
    {
        get
        {
            return pointsNeededForLoading;
        }
        set
        {
            pointsNeededForLoading = value;
        }
    }
    public int MaxHealth
    {
       get
        {
            return maxHealth;
        }
        set
        {
            maxHealth = value;
        }
    }
}
