/*
 * A sprite that can switch among three skins: a room calls SetSkin with ID 0, 1 or 2 to show
 * sprite A, B or C.
 */
using UnityEngine;

public class DungeonSkinnedElement : MonoBehaviour
{
    [SerializeField]
    Sprite skinA;

    [SerializeField]
    Sprite skinB;
    [SerializeField]
    Sprite skinC;

    [SerializeField]
    SpriteRenderer spriteRenderer;

    /// <summary>
    /// Fills the renderer from this object in the editor and logs each skin sprite still unset,
    /// naming the parent.
    /// </summary>
    private void OnValidate()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        if (skinA == null)
        {
            Debug.LogError("Need to attach a sprite to skin a for :" + transform.parent.name);
        }
        if (skinB == null)
        {
            Debug.LogError("Need to attach a sprite to skin b for :" + transform.parent.name);

        }
        if (skinC == null)
        {
            Debug.LogError("Need to attach a sprite to skin c for :" + transform.parent.name);

        }
    }
    public void SetSkin(int skinID)
    {
        if (skinID == 0)
        {
            spriteRenderer.sprite= skinA;
        }
        else if (skinID == 1)
        {
            spriteRenderer.sprite = skinB;
        }else if (skinID == 2)
        {
            spriteRenderer.sprite = skinC;
        }
        else
        {
            // Any other ID leaves the current sprite unchanged.
            Debug.LogError("Skin not available with id: " + skinID);
        }
    }
}
