using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// A feedback label that clears itself a while after each new text.
/// </summary>
public class TimedText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private float showTime = 2f;

    /// <summary>
    /// A new text restarts the time, so only the latest text is cleared.
    /// </summary>
    public void ShowText(string text)
    {
        StopAllCoroutines();
        label.text = text;
        StartCoroutine(ClearAfterTime());
    }

    private IEnumerator ClearAfterTime()
    {
        yield return new WaitForSeconds(showTime);
        label.text = "";
    }
}
