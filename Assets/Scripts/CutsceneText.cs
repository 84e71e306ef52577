using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story text box of cutscenes, dialogue triggers and narration, with an optional picture.
/// </summary>
public class CutsceneText : MonoBehaviour
{
    public static CutsceneText instance;

    [SerializeField] private TextMeshProUGUI textLabel;
    [SerializeField] private Image image;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// An empty text clears the box.
    /// </summary>
    public void SetText(string text)
    {
        textLabel.text = text;
    }

    public void ShowImage(Sprite sprite)
    {
        image.sprite = sprite;
        image.enabled = true;
    }

    public void HideImage()
    {
        image.enabled = false;
    }
}
