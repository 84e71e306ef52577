/*
 * Sets the material's _RadialClip to curValue/maxValue in degrees, so a half-full bar gives 180.
 */
using UnityEngine;

public class TimerBar : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteR;

    public void UpdateBar(float _curValue,float _maxValue)
    {
        float fillAmount = _curValue / _maxValue;
        spriteR.material.SetFloat("_RadialClip", fillAmount * 360f);
    }
}
