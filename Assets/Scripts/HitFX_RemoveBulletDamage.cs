/*
 * Deals the bullet's own damage value to the victim when it has an IToolDamage component, and does
 * nothing otherwise.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "HitFX_RemoveBulletDamage", menuName = " Bullets/HitFX_RemoveBulletDamage")]
public class HitFX_RemoveBulletDamage : HitEffect
{
    public override void DoEffect(DrivenBullet drivenBullet, MapEntity victim)
    {
        if (victim.GetComponent<IToolDamage>() != null)
        {
            victim.GetComponent<IToolDamage>().RemoveCompleteHealth(drivenBullet.GetDamage(), null); 
        }
    }
}
