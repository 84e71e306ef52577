/*
 * Represents one heart slot built from a background image, a partial fill image and a full
 * overlay. SetLoading shows progress, SetFull shows the overlay with a full fill, SetEmpty shows a
 * zero fill, and Dissable hides all three images.
 */
using UnityEngine;
using UnityEngine.UI;

public class Heart : MonoBehaviour
{
    [SerializeField] private Image loadingImage;
    [SerializeField] private Image fullImage;
    [SerializeField] private Image bgImage;
    public void SetLoading(int loading, int maxLoading)
    {
        loadingImage.enabled = true;
        bgImage.enabled = true;
        fullImage.enabled = false;
        // The float cast avoids integer division, which would give 0 for any partial value; for
        // example, 1 of 4 gives 0.25.
        float percentage = (float)loading / maxLoading;
        loadingImage.fillAmount = percentage;

    }

    public void SetFull()
    {
        fullImage.enabled = true;
        loadingImage.fillAmount = 1;
    }

    public void SetEmpty()
    {
        loadingImage.enabled = true;
        loadingImage.fillAmount = 0;
        fullImage.enabled = false;
        bgImage.enabled = true;
    }

    public void Dissable()
    {
        loadingImage.enabled = false;
        fullImage.enabled = false;
        bgImage.enabled = false;
    }
}
