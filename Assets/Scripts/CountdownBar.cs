/*
 * Draws a segmented countdown bar. SetMax chooses how many segments are visible, and ReverseFill
 * gives each segment the full or empty sprite. Show reveals the group and passes the animator the
 * blink state that ReverseFill last computed.
 */
using UnityEngine;

public class CountdownBar : MonoBehaviour
{
    [SerializeField] private Sprite emptySprite;
    [SerializeField] private Sprite fullSprite;
    [SerializeField] private SpriteRenderer[] barElements;
    [SerializeField] private Animator fullWarning;
    [SerializeField] private GameObject visGRP;

    private int max;
    private bool blinking;

    public void SetMax(int max)
    {
        this.max = max;
        for(int i = 0; i < barElements.Length; i++)
        {
            // The bound is inclusive, so max 3 enables elements 0 through 3, which is four
            // segments.
            if(i<=max)
            {
                barElements[i].enabled = true;
            }
            else
            {
                barElements[i].enabled = false;
            }
        }
    }

    public void ReverseFill(int current)
    {
        // With current 2, realMax is 3, so elements 0, 1 and 2 get the full sprite and the rest
        // get the empty one.
        int realMax = current + 1;
        if (realMax < 0)
        {
            Debug.LogError("max no set or not enough bar elements attached"+transform.parent.name);
        }

        for(int i = 0; i < barElements.Length; i++)
        {
            if(i < realMax)
            {
                barElements[i].sprite = fullSprite;
            }
            else
            {
                barElements[i].sprite = emptySprite;
            }
        }

        // This value is only stored here. The animator receives it on the next Show, so call
        // ReverseFill before Show.
        blinking = current == 0;
    }

    public void Hide()
    {
        visGRP.SetActive(false);
    }

    public void Show()
    {
        visGRP.SetActive(true);
        fullWarning.SetBool("blinking", blinking);
    }
}
