/*
 * Serializable value type that groups a bullet's speed, damage, lifetime, mesh, explosion effect
 * and ids.
 */
using System;
using UnityEngine;

[Serializable]
public struct BulletStats
{
    public int speed;
    public int damage;
    public int lifeTime;
    public bulletMeshes bulletMeshe;
    public SpriteFXTriggers explodeFX;
    public int bulletHitBehaviourID;
    public int bulletSkinID;

}
