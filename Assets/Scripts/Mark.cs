/*
 * Draws one field marker that switches between two sprites and fades in or out through the
 * material's _FadeAmount value. Show picks the sprite and color from the state and starts a fade
 * only when visibility changes, so switching between the two visible states swaps the sprite
 * without restarting the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mark : MonoBehaviour
{
    [SerializeField] SpriteRenderer spriteR;
    [SerializeField] Sprite inRange;
    [SerializeField] Sprite danger;
    bool isShowing = false;
    Color disablecolor = new Color(1f, 1f, 1f, 0f);
    public Color activeColor = UnityEngine.Color.white;
    /// <summary>
    /// Fade progress rises by deltaTime times this speed, so a fade lasts about a quarter second at
    /// 4.
    /// </summary>
    float fadeSpeed = 4f;

    public void Show(MarkStates _input)
    {
        if (_input == MarkStates.DANGER)
        {
            spriteR.color = activeColor;
            spriteR.sprite = danger;
            if (!isShowing)
            {
                isShowing = true;
                FadeIn();
            }
        }
        else if (_input == MarkStates.INRANGE)
        {
            spriteR.color = activeColor;
            spriteR.sprite = inRange;
            if (!isShowing)
            {
                isShowing = true;
                FadeIn();
            }
        }
        else
        {
            // The hidden state clears the alpha at once, while the fade-out still drives
            // _FadeAmount toward 1.
            spriteR.color = disablecolor;
            if (isShowing)
            {
                isShowing = false;
                FadeOut();
            }
        }
    }

    public void InstantHide()
    {
        spriteR.material.SetFloat("_FadeAmount", 1);
        isShowing = false;
    }

    private void FadeIn()
    {
        // Stopping running coroutines keeps a fade-in and a fade-out from writing the value on
        // alternate frames.
        StopAllCoroutines();
        StartCoroutine(Fade(0));
    }
    private void FadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(Fade(1));
    }

    IEnumerator Fade(float value, System.Action FinishedCallback = null)
    {
        float progress = 0;

        float startValue = 0;
        if (value == 0)
        {
            startValue = 1;
        }
        else
        {
            startValue = 0.5f;
        }

        spriteR.material.SetFloat("_FadeAmount", startValue);

        while (progress < 1)
        {
            progress += Time.deltaTime * fadeSpeed;
            // Lerp clamps progress to 1, so the last step lands exactly on the target even when
            // progress overshoots.
            float newValue = Mathf.Lerp(startValue, value, progress);
            spriteR.material.SetFloat("_FadeAmount", newValue);
            yield return null;
        }

        FinishedCallback?.Invoke();
    }
}
