using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full screen title card that cutscenes show and hide; GameManager sets it up through Init.
/// </summary>
public class TitleManager : MonoBehaviour
{
    public static TitleManager instance;

    [SerializeField] private Image titleImage;

    /// <summary>
    /// Sets the shared instance and starts with the title hidden.
    /// </summary>
    public void Init()
    {
        instance = this;
        Hide();
    }

    public void SetImage(Sprite sprite)
    {
        titleImage.sprite = sprite;
        titleImage.enabled = true;
    }

    public void Hide()
    {
        titleImage.enabled = false;
    }
}
