/*
 * Serializable named enemy group; each entry pairs an enemy with a 0–100 probability.
 */
using System;
using UnityEngine;

[Serializable]
public struct EPack
{
    public string name;
    public EnemyDescription[] enemies;
}

[Serializable]
public struct EnemyDescription
{
    public DrivenBehaviour enemy;

    [Range(0, 100)]
    public int probability;
}
