/*
 * Fades an enemy sprite out once its DamageHandlerEnemy reports no more health. If unset, the
 * handler is taken from the same object in the editor; it is subscribed on Start and unsubscribed
 * on destroy.
 */
using System.Collections;
using UnityEngine;


public class OnDiedDissappear : MonoBehaviour
{
    [SerializeField] private Renderer characterSprite;
    [SerializeField] private DamageHandlerEnemy damageHandlerEnemy;

    #region UnityEditor

    private void OnValidate()
    {
        if (damageHandlerEnemy == null)
        {
            this.damageHandlerEnemy = GetComponent<DamageHandlerEnemy>();
        }
    }
    #endregion

    #region UnityMethods

    private void Start()
    {
        damageHandlerEnemy.OnNoMoreHealth += this.Died;
    }

    private void OnDestroy()
    {
        damageHandlerEnemy.OnNoMoreHealth -= this.Died;
    }

    #endregion

    #region PrivateMethods

    private void Died()
    {
        StartCoroutine(Fading());
    }

    private IEnumerator Fading()
    {
        // Reading .material gives this renderer its own material instance, so other renderers
        // sharing the material do not fade.
        characterSprite.material.EnableKeyword("FADE_ON");
        float progress = 0;
        // Progress grows by 0.6 per second, about 1.7 seconds in total; at 60 fps each step adds
        // 0.01. The last written value is just above 1.
        while (progress <= 1)
        {
            progress += Time.deltaTime * 0.6f;
            characterSprite.material.SetFloat("_FadeAmount", progress);
            yield return null;
        }
    }
    #endregion
}
