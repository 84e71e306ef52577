/*
 * Shows a red floating "-amount" text at this object's position each time the enemy handler raises
 * OnGotHurt. Start runs as a coroutine: it creates 20 inactive text instances, one per frame, and
 * subscribes only after the pool is full, so hits in roughly the first 20 frames show no text.
 * ShowFeedback takes the first inactive text, initializes it and deactivates it 12 seconds later,
 * which returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageFeedback : MonoBehaviour
{
    [SerializeField] private DamageHandlerEnemy damageHandlerEnemy;
    [SerializeField] private IngameFlyingText flyingTextPrefab;
    private List<IngameFlyingText> flyingTextPool = new List<IngameFlyingText>();

    private void OnValidate()
    {
        if (damageHandlerEnemy == null)
        {
            damageHandlerEnemy = GetComponent<DamageHandlerEnemy>();
        }
        if (damageHandlerEnemy == null)
        {
            Debug.LogError("need a damaghandlerEnemy on" + transform.name);
        }
        if (flyingTextPrefab == null)
        {
            Debug.LogError("no flyingtext prefab attached to " + transform.name);
        }
    }

    private IEnumerator Start()
    {
        for (int i = 0; i < 20; i += 1)
        {
            var text = Instantiate(flyingTextPrefab);
            text.gameObject.SetActive(false);
            flyingTextPool.Add(text);
            yield return null;
        }
        damageHandlerEnemy.OnGotHurt += ShowFeedback;
        yield return null;
    }

    private void OnDestroy()
    {
        damageHandlerEnemy.OnGotHurt -= ShowFeedback;
    }

    private void ShowFeedback(int hurtAmmount)
    {
        var text = GetText();
        // When all 20 texts are active, for example after more than 20 hits within 12 seconds,
        // GetText returns null and that hit shows no text.
        if (text != null)
        {
            text.gameObject.SetActive(true);
            text.Init(transform.position,  "-" + hurtAmmount.ToString(),Color.red);
            StartCoroutine(DeactivateFlyingTextAfterDelay(text, 12f));
        }
    }

    private IEnumerator DeactivateFlyingTextAfterDelay(IngameFlyingText text, float delay)
    {
        yield return new WaitForSeconds(delay);
        text.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the first pooled text that is inactive by a linear scan, or null when every one is
    /// active.
    /// </summary>
    private IngameFlyingText GetText()
    {
        for (int i = 0; i < flyingTextPool.Count; i += 1)
        {
            if (!flyingTextPool[i].gameObject.activeSelf)
            {
                return flyingTextPool[i];
            }
        }
        return null;
    }
}
