using System.Collections;
using UnityEngine;

/// <summary>
/// Presents the narrator's remarks: types the text, plays the voice line named after the loca
/// entry key and clears the text once both the display time and the voice line are over.
/// </summary>
public class DrivenReactiveNarration : MonoBehaviour
{
    public static DrivenReactiveNarration instance;

    [SerializeField] private TypeWriter typeWriter;
    [SerializeField] private float displayTime = 4f;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A new remark replaces the one being shown. A null key (entry not found) has no voice line.
    /// </summary>
    public void PresentNewStory(string text, string key)
    {
        StopAllCoroutines();
        typeWriter.SetText(text);

        if (!string.IsNullOrEmpty(key))
        {
            AudioController.Play(key);
        }

        StartCoroutine(ClearWhenFinished(key));
    }

    private IEnumerator ClearWhenFinished(string key)
    {
        yield return new WaitForSeconds(displayTime);

        while (!string.IsNullOrEmpty(key) && AudioController.IsPlaying(key))
        {
            yield return null;
        }

        typeWriter.SetText("");
    }
}
