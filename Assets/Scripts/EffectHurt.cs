/*
 * Damages every entity with an IToolDamage on the affected tiles, one entity per frame, then waits
 * a random 0 to 0.1 seconds for each affected tile. GetEffectValue reports the base damage without
 * upgrades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenuAttribute(fileName = "Health Effect", menuName = "Tools/Effects/Health")]
public class EffectHurt : EffecStrategy
{
    public int damage = 1;
    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if (data.GetAffectedTiles() == null)
            yield break;

        int damageUpgrade = 0;
        if (data.GetUpgrades() != null) {
            foreach (ToolUpgrade upgrade in data.GetUpgrades())
            {
                damageUpgrade += upgrade.damageIncrease;
            }
        }
        IEnumerable<IToolDamage> affectables = GetDamagable(data.GetAffectedTiles());
        foreach (IToolDamage damagable in affectables) {
            // Damage is the base plus the summed damageIncrease, scaled by the user's damage
            // modifier only when the base damage is above zero. For example, damage 1, one upgrade
            // of 1 and modifier 2 give 4.
            int damageValue = damage + damageUpgrade;
            if (damage > 0)
            {
                damageValue *= data.GetUser().GetDamageModifier();
            }
            damagable.RemoveCompleteHealth(damageValue,data.GetUser().GetUserGameObject());
            yield return null;
        }
        foreach (MapTile target in data.GetAffectedTiles())
        {
            yield return (new WaitForSeconds(Random.RandomRange(0f, 0.1f)));
        }
    }

    /// <summary>
    /// Lazy: tiles are read as the damage loop advances, one frame apart, rather than captured up
    /// front.
    /// </summary>
    IEnumerable<IToolDamage> GetDamagable(IEnumerable<MapTile> mapTiles) {
        foreach (MapTile tile in mapTiles)
        {
            foreach (MapEntity target in tile.GetEntities())
            {
                if (target != null)
                {
                    IToolDamage damagable = target.GetComponent<IToolDamage>();
                    if(damagable != null)
                    {
                        yield return damagable;
                    }
                }
            }
        
        }
    }

    public override float GetEffectValue()
    {
        return damage;
    }
}
