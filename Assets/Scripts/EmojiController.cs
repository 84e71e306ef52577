/*
 * Hides the emoji in Start and sets the static instance. ShowEmoji uses a DOTween sequence to
 * bounce the emoji up to full size over 0.5 s and then shrink it to zero over 0.3 s.
 */
using UnityEngine;
using DG.Tweening;

public class EmojiController : MonoBehaviour
{
    public Transform emoji;
    public static EmojiController instance;

    void Start()
    {
        emoji.localScale = Vector3.zero;
        instance = this;
    }

    public void ShowEmoji()
    {
        Sequence preset = DOTween.Sequence();
        preset.Append(emoji.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce));
        preset.Append(emoji.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack));
    }


}
