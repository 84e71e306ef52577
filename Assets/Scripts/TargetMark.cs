/*
 * Marker that swaps its SpriteRenderer's sprite and colour for feedback and hides by disabling
 * only that renderer.
 */
using UnityEngine;

public class TargetMark : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteR;

    public void SetFeedBack(Sprite feedbackSprite, Color feddbackColor)
    {
        spriteR.sprite = feedbackSprite;
        spriteR.color = feddbackColor;
    }

    public void SetActive(bool active)
    {
        spriteR.enabled = active;
    }
}
