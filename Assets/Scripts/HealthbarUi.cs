/*
 * Draws the player's hearts and blinks an indicator when health is full. Slots at or beyond
 * maxHealth are hidden, slots below health are full, the slot at index health shows partial
 * progress, and the rest are empty. The stored coroutine handle keeps a running blink from being
 * started twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealthbarUi : MonoBehaviour
{
    [SerializeField] private Heart[] Hearts;
    [SerializeField] private GameObject healthIsFullIndicator;
    private Coroutine coroutine;

    public void UpdateHealthUI(int health, int healthPoints, int healPointsNeededForHeart, int maxHealth)
    {
        for (int i = 0; i < Hearts.Length; i+=1)
        {
            if (i >= maxHealth)
            {
                Hearts[i].gameObject.SetActive(false);

            }
            else
            {
                Hearts[i].gameObject.SetActive(true);

            }

 

            // Example: health 2, maxHealth 4, healthPoints 1 and 4 points needed give hearts 0–1
            // full, heart 2 filled to 0.25 and heart 3 empty.
            if (i < health)
            {
                Hearts[i].SetFull();
            }
            else if (i == health)
            {
                Hearts[i].SetLoading(healthPoints, healPointsNeededForHeart);
            }
            else
            {
                Hearts[i].SetEmpty();
            }
        }

        // At full health, a later update after the blink has finished starts it again. Dropping
        // below max stops the blink and hides the indicator.
        if (health >= maxHealth)
        {
            if (coroutine == null)
            {
                coroutine = StartCoroutine(Blink());
            }
        }
        else
        {
            healthIsFullIndicator.SetActive(false);
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }
    }

    /// <summary>
    /// Three cycles of 0.8 seconds on and 0.8 seconds off, about 4.8 seconds in all.
    /// </summary>
    private IEnumerator Blink()
    {
        var blinkAmmount = 3;
        var blinkDuration = 0.8f;
        for (int i = 0; i < blinkAmmount; i+=1)
        {
            healthIsFullIndicator.SetActive(true);
            yield return new WaitForSeconds(blinkDuration);
            healthIsFullIndicator.SetActive(false);
            yield return new WaitForSeconds(blinkDuration);
        }
        coroutine = null;

    }
}
