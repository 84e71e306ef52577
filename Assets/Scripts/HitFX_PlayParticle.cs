/*
 * Spawns the configured particle prefab at the victim's tile through FxManager and logs that tile
 * position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HitFX_PlaySpriteFX", menuName = "Bullets/HitFX_Particle")]
public class HitFX_PlayParticle : HitEffect
{
    [SerializeField] ParticleSystem particlePrefab = null;

    public override void DoEffect(DrivenBullet drivenBullet, MapEntity victim)
    {
        FxManager.instance.PlayParticle(particlePrefab, victim.GetTilePos());
        Debug.Log(victim.GetTilePos());
    }
}
