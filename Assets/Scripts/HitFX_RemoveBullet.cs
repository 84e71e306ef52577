/*
 * Removes the bullet that hit and leaves the victim untouched.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HitFX_RemoveBullet", menuName = "Bullets/HitFX_RemoveBullet")]
public class HitFX_RemoveBullet : HitEffect
{
    public override void DoEffect(DrivenBullet drivenBullet, MapEntity victim)
    {
        drivenBullet.RemoveBullet();
    }
}
