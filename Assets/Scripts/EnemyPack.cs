/*
 * Serializable wrapper holding a plain array of enemies, with no name or weights.
 */
using System;

[Serializable]
public struct EnemyPack
{
    public DrivenBehaviour[] enemies;
}
