/*
 * Pooled tile mark. Init shows borderImages[bitmaskID], so the array needs an entry for every mask
 * 0 to 15 its callers build. Hide only disables the renderer.
 */
using Array2DEditor;
using UnityEngine;

public class WalkAreaBitmaskMark : MonoBehaviour
{
    [SerializeField] Sprite[] borderImages;
    [SerializeField] SpriteRenderer spriteRenderer;

    public void Init(int bitmaskID)
    {
        spriteRenderer.enabled = true;
        spriteRenderer.sprite = borderImages[bitmaskID];
    }

    public void Hide()
    {
        spriteRenderer.enabled = false;
    }
}
