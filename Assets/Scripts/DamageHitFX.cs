/*
 * Flashes the sprite's hit effect each time the parent's DamageHandlerEnemy raises OnGotHit, and
 * clears the effect when health increases. The fade has the same timing as the player's hit flash:
 * about 0.25 seconds up and 0.33 seconds down on _HitEffectBlend. Clearing stops every coroutine
 * on this component before zeroing the blend.
 */
using System.Collections;
using UnityEngine;


public class DamageHitFX : MonoBehaviour
{

    [SerializeField] private SpriteRenderer spriteR;
    [SerializeField] private DamageHandlerEnemy damageHandlerEnemy;


    private void OnValidate()
    {
        if (spriteR == null)
        {
            spriteR = GetComponent<SpriteRenderer>();
        }

        if (damageHandlerEnemy == null)
        {
            damageHandlerEnemy = GetComponentInParent<DamageHandlerEnemy>();
        }
    }

    public void Start()
    {
        damageHandlerEnemy.OnGotHit += GotHit;
        damageHandlerEnemy.OnHealthIncreased += Reset;
    }

    private void OnDestroy()
    {
        damageHandlerEnemy.OnGotHit -= GotHit;
        damageHandlerEnemy.OnHealthIncreased -= Reset;

    }

    /// <summary>
    /// Reset is also a Unity editor message, so Unity calls this method when the component is added
    /// or reset in the Inspector, not only through OnHealthIncreased.
    /// </summary>
    private void Reset()
    {
        StopAllCoroutines();
        spriteR.material.SetFloat("_HitEffectBlend", 0);
    }

    /// <summary>
    /// Starts another Fade without stopping earlier ones, so rapid hits overlap.
    /// </summary>
    private void GotHit(int hp)
    {
        StartCoroutine(Fade());
    }

    private IEnumerator Fade()
    {
        float progress = 0;
        var startValue = 0f;
        var aim = 1f;
        spriteR.material.SetFloat("_HitEffectBlend", startValue);
        while (progress < 1)
        {
            progress += Time.deltaTime * 4;
            var value = Mathf.Lerp(startValue, aim, progress);
            spriteR.material.SetFloat("_HitEffectBlend", value);
            yield return null;
        }
        progress = 0;
        startValue = 1;
        aim = 0;
        while (progress < 1)
        {
            progress += Time.deltaTime * 3;
            var value = Mathf.Lerp(startValue, aim, progress);
            spriteR.material.SetFloat("_HitEffectBlend", value);
            yield return null;
        }
    }
}
