using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One brain cell in the upgrade HUD: filled, free (frame only) or not available (hidden).
/// </summary>
public class OnOffImage : MonoBehaviour
{
    [SerializeField] private Image onImage;
    [SerializeField] private Image offImage;

    public void SetFilled(bool filled)
    {
        onImage.enabled = filled;
        offImage.enabled = true;
    }

    public void SetNotAvailable()
    {
        onImage.enabled = false;
        offImage.enabled = false;
    }
}
