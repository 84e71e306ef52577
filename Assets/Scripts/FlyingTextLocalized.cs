/*
 * Shows a localized label at a point, raises it along Z by a random 1.5 to 3 units over 0.8
 * seconds, then fades it out over 2.5 seconds.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

public class FlyingTextLocalized : MonoBehaviour
{
    [SerializeField] LocalizeStringEvent locaLabel;
    [SerializeField] TextMeshPro label;

    private Tween currentTween;

    public void ShowFlyingText(Vector3 _pos, LocalizedString _text)
    {
        label.alpha = 1f;
        locaLabel.StringReference = _text;
        locaLabel.RefreshString();
        transform.position = _pos;
        label.color = Color.white;
        // Killing the stored tween, either the rise or the fade, lets a reused label restart
        // cleanly.
        currentTween?.Kill();

        currentTween = transform.DOMoveZ(_pos.z + Random.Range(1.5f, 3f), 0.8f).OnComplete(() =>
        {
            currentTween = label.DOFade(0f, 2.5f);
        });
    }
}
