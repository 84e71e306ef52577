using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the temporary effects on its object (the player, an enemy). An added effect is applied at
/// once and removed after its Duration in world steps; the same effect added again starts its
/// duration anew instead of stacking. The icon shows the effect added last while any is active.
/// </summary>
public class EffectStore : MonoBehaviour, IEffectStore
{
    [SerializeField] private SpriteRenderer effectIcon;

    private Dictionary<TempEffectBase, int> stepsLeft = new Dictionary<TempEffectBase, int>();

    private void Start()
    {
        GameEventManager.instance.OnWorldFinished += CountDown;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnWorldFinished -= CountDown;
    }

    public void AddEffect(TempEffectBase tempEffect)
    {
        tempEffect.ApplyEffect(gameObject);
        stepsLeft[tempEffect] = tempEffect.Duration;

        effectIcon.sprite = tempEffect.Icon;
        effectIcon.enabled = true;
    }

    /// <summary>
    /// One world step has passed: every effect has a step less, and those at zero are removed.
    /// </summary>
    private void CountDown()
    {
        foreach (TempEffectBase effect in new List<TempEffectBase>(stepsLeft.Keys))
        {
            stepsLeft[effect]--;
            if (stepsLeft[effect] <= 0)
            {
                stepsLeft.Remove(effect);
                effect.RemoveEffect(gameObject);
            }
        }

        if (stepsLeft.Count == 0)
        {
            effectIcon.enabled = false;
        }
    }
}
