/*
 * Plays one sprite effect on the victim's tile. The null-conditional skips the effect when no
 * FxManager instance exists.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HitFX_PlaySpriteFX", menuName = "Bullets/HitFX_PlaySpriteFX")]

public class HitFX_PlaySpriteFX : HitEffect
{
    [SerializeField] SpriteFXTriggers spriteFX = SpriteFXTriggers.PoffUnder;

    public override void DoEffect(DrivenBullet drivenBullet, MapEntity victim)
    {
        FxManager.instance?.PlaySpriteFX(victim.GetTilePos(), spriteFX);
    }
}
