/*
 * Base class for bullet hit effects stored as assets; each applies itself through DoEffect with
 * the bullet and the entity it hit.
 */
using UnityEngine;

public abstract class HitEffect : ScriptableObject
{
    public abstract void DoEffect(DrivenBullet drivenBullet, MapEntity victim);
}
