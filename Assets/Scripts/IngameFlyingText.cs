/*
 * Animates a pooled text label: Init sets text, color and position, raises it along Z by a random
 * 1.5 to 3 units over 0.8 seconds, then fades it out over 2.5 seconds; the two-argument Init uses
 * white.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System;

public class IngameFlyingText : MonoBehaviour
{
    public TextMeshPro label;

    private Tween currentTween;

    public void Init(Vector3 _pos, string _text, Color _color)
    {
        label.alpha = 1f;
        label.text = _text;
        transform.position = _pos;
        label.color = _color;
        currentTween?.Kill();

        currentTween = transform.DOMoveZ(_pos.z + UnityEngine.Random.Range(1.5f, 3f), 0.8f).OnComplete(() =>
        {
            currentTween = label.DOFade(0f, 2.5f);
        });
    }
    public void Init(Vector3 _pos, string _text)
    {
        Init(_pos, _text, Color.white);
    }
}
