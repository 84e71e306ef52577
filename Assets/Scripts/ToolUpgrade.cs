/*
 * Serializable description of one upgrade. It holds the upgrade's kind and its integer increases
 * to loading, damage, bullet speed, push and accuracy, plus a pattern level and full bullet stats.
 */
using System;
using UnityEngine;

[Serializable]
public struct ToolUpgrade
{
    public UpgradeType upgradeType;
    public int loadingIncrease;
    public int damageIncrease;
    public int patternLevel;
    public int bulletSpeedIncrease;
    public int pushIncrease;
    public int moreAccuracy;
    public BulletStats bulletStats;
}

[Serializable]
public enum UpgradeType
{
    /// <summary>
    /// Explicit values keep serialized upgrade types stable if members are reordered.
    /// </summary>
    Shoot = 0,
    Bomb = 1,
    Nahkampf = 2,
    Pattern = 3,
    Beam = 4,
    Shotgun = 5,
    Augenkontakt = 6,
    Instant = 7,
    Frequently = 8,
    ChangePlayerStats = 9,
    Lasso = 10,
    SwitchPos = 11,
    MULTIPLIERDAMAGE = 12,
    UpgradeTimer = 13,
    UpgardeStatic = 14
}
