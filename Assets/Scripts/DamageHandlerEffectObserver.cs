/*
 * Reacts to every player hit reported through the static DamageHandler.OnGotHurt by playing a
 * particle effect, shaking the camera and flashing the renderer's material. The subscription
 * exists only while this component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageHandlerEffectObserver : MonoBehaviour
{

    [SerializeField] private ParticleSystem hurtParticle;
    [SerializeField] private Renderer Renderer;
    private void OnEnable()
    {
        DamageHandler.OnGotHurt += DamageHandler_OnGotHurt;
    }
    private void OnDisable()
    {
        DamageHandler.OnGotHurt -= DamageHandler_OnGotHurt;
    }

    private void DamageHandler_OnGotHurt(int ammount, Vector3 pos)
    {
        hurtParticle.Play();
        StartCoroutine(Fade());
        CamShake.instance.Shake(0.3f, 0.3f);
    }
    /// <summary>
    /// Ramps _HitEffectBlend from 0 to 1 in about 0.25 seconds (rate 4) and back to 0 in about 0.33
    /// seconds (rate 3). Each hit starts a new coroutine, so hits close together run several fades
    /// on the same property. Reading Renderer.material gives this renderer its own material
    /// instance.
    /// </summary>
    private IEnumerator Fade()
    {
        float progress = 0;
        var startValue = 0f;
        var aim = 1f;
        Renderer.material.SetFloat("_HitEffectBlend", startValue);
        while (progress < 1)
        {
            progress += Time.deltaTime * 4;
            var value = Mathf.Lerp(startValue, aim, progress);
            Renderer.material.SetFloat("_HitEffectBlend", value);
            yield return null;
        }
        progress = 0;
        startValue = 1;
        aim = 0;
        while (progress < 1)
        {
            progress += Time.deltaTime * 3;
            var value = Mathf.Lerp(startValue, aim, progress);
            Renderer.material.SetFloat("_HitEffectBlend", value);
            yield return null;
        }
    }
}
