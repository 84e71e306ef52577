/*
 * Shows a count as an image fill fraction plus a "fill / max" label, set at once or eased over
 * about one second.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIFillTweener : MonoBehaviour
{
    [SerializeField]
    private Image bar;
    [SerializeField]
    private TextMeshProUGUI label;

    public void SetFill(int fill, int maxFill, bool instant = false)
    {
        var progressNormalized = 1f / maxFill;
        // For example, fill 3 and maxFill 4 give 3 × 0.25 = 0.75.
        var progress = fill * progressNormalized;

        if(!instant)
        { 
            StopAllCoroutines();
            StartCoroutine(TweenBar(progress));
        }
        else
            bar.fillAmount = progress;

        label.text = fill + " / " + maxFill;
    }

    private IEnumerator TweenBar(float targetFill)
    {
        var progress = 0f;

        while(progress < 1f)
        {
            // Lerping from the current fill with a factor that grows by frame time closes in
            // faster as progress nears 1.
            bar.fillAmount = Mathf.Lerp(bar.fillAmount, targetFill, progress);
            progress += Time.deltaTime;
            yield return null;
        }

        yield return null;
    }
}
