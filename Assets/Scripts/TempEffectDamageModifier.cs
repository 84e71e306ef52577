/*
 * Timed effect asset that sets a damage modifier on the target's IToolDamage component and resets
 * it on removal; does nothing if the component is missing; its value grows with both modifier size
 * and Duration.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModifierDamage", menuName = "TempModifier/ModifierDamage")]
public class TempEffectDamageModifier : TempEffectBase
{
    [SerializeField] int damageModifier = 1;

    public override void ApplyEffect(GameObject effectsStore)
    {
        if (effectsStore.GetComponent<IToolDamage>() != null)
        {
            
            effectsStore.GetComponent<IToolDamage>().SetDamageModifier(damageModifier);
        }
    }

    public override void RemoveEffect(GameObject effectsStore)
    {
        if (effectsStore.GetComponent<IToolDamage>() != null)
        {
            effectsStore.GetComponent<IToolDamage>().ResetDamageModifier();
        }
    }

    public override float GetTempEffectValue()
    {
        // A zero modifier would otherwise make the value 0, so it falls back to Duration; example:
        // modifier -2 with duration 3 gives 2 * 3 = 6 below.
        if (damageModifier == 0)
        {
            Debug.Log("DURATION");
            return Duration;
        }

        return Mathf.Abs(damageModifier) * Duration;
    }
}
