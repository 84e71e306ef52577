/*
 * Row of tool icon images for targeting: SetupTargeting fills and shows images, SelectTool
 * highlights one, ResetTargeting greys all, and ClearTargeting, also run at Start, hides them all.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ToolTargetingFeedback : MonoBehaviour
{
    [SerializeField] Image[] toolImages;

    // Start is called before the first frame update
    void Start()
    {
        ClearTargeting();
    }

    /// <summary>
    /// Shows one image per icon, in order, and hides the images left over.
    /// </summary>
    public void SetupTargeting(Sprite[] toolIcons)
    {
        // Example: 3 icons and 5 images show images 0 to 2 and hide 3 and 4; icons beyond the
        // number of images are ignored.
        for (int i = 0; i < toolImages.Length; i++)
        {
            toolImages[i].enabled = i < toolIcons.Length;
            if (i < toolIcons.Length)
            {
                toolImages[i].sprite = toolIcons[i];
            }
        }
    }

    /// <summary>
    /// The selected image turns white and gets a punch-scale tween; an id outside the range leaves
    /// every image grey.
    /// </summary>
    public void SelectTool(int id)
    {
        for (int i = 0; i < toolImages.Length; i++)
        {
            if (i == id)
            {
                toolImages[i].color = Color.white;
                toolImages[i].rectTransform.DOPunchScale(Vector3.one, 0.5f, 10);
            }
            else
            {
                toolImages[i].color = Color.grey;
            }
        }
    }

    /// <summary>
    /// Only colours change here, so images stay visible until ClearTargeting hides them.
    /// </summary>
    public void ResetTargeting()
    {
        for (int i = 0; i < toolImages.Length; i++)
        {
            toolImages[i].color = Color.grey;
        }
    }

    public void ClearTargeting()
    {

        for (int i = 0; i < toolImages.Length; i++)
        {
            toolImages[i].enabled = false;
        }
    }
}
