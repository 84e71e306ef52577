/*
 * Slides a UI panel between hidden and shown anchored positions on each button click, starting
 * hidden; Start builds two reusable tweens and each click flips the visibility flag and plays the
 * matching one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenInOut : MonoBehaviour
{
    [SerializeField]
    private RectTransform tweenParent;
    [SerializeField]
    private Vector2 hidePos;
    [SerializeField]
    private Vector2 showPos;
    [SerializeField]
    private Button toggleButton;

    private float tweenDuration = 500.0f / 1000.0f;
    private bool isVisible;
    private Tween showTween;
    private Tween hideTween;

    private void Start()
    {
        tweenParent.anchoredPosition = hidePos;
        // Both tweens are paused and kept alive with SetAutoKill(false), so Restart can replay
        // each one on every later toggle.
        showTween = tweenParent.DOAnchorPos(showPos, tweenDuration).SetEase(Ease.OutQuad).Pause().SetAutoKill(false);
        hideTween = tweenParent.DOAnchorPos(hidePos, tweenDuration).SetEase(Ease.InQuad).Pause().SetAutoKill(false);
    }

    private void OnEnable()
    {
        toggleButton.onClick.AddListener(ToggleUI);
    }

    private void OnDisable()
    {
        toggleButton?.onClick.RemoveListener(ToggleUI);
    }

    private void ToggleUI()
    {
        isVisible = !isVisible;

        if (isVisible)
        {
            // Pausing the opposite tween keeps both from moving the panel at once.
            hideTween.Pause();
            showTween.Restart();
        }
        else
        {
            showTween.Pause();
            hideTween.Restart();
        }
    }
}
