/*
 * Temporary effect asset that sets the damage modifier of an object's IToolUser component to
 * attackMultiplier and resets it on removal; objects without that component are ignored. Its value
 * is attackMultiplier times Duration, so 2 for 3 seconds gives 6.
 */
using JalveNor.Lorvatix.Stats;
using UnityEngine;

[CreateAssetMenu(fileName = "ModifierAttack", menuName = "TempModifier/ModifierAttack")]
public class TempeffectAttackModifier : TempEffectBase
{
    [SerializeField]private int attackMultiplier = 1;

    public override void ApplyEffect(GameObject effectsStore)
    {
        var user = effectsStore.GetComponent<IToolUser>();
        if(user != null)
        {
            user.SetDamageModifier(attackMultiplier);
        }
        
    }

    public override void RemoveEffect(GameObject effectsStore)
    {
        var user = effectsStore.GetComponent<IToolUser>();
        if (user != null)
        {
            user.ResetDamageModifier();
        }
    }

    public override float GetTempEffectValue()
    {
        return attackMultiplier * Duration;
    }
}
