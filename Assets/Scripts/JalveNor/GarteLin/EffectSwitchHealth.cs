/*
 * Swaps health between the user and each damageable entity found on the affected tiles. It logs
 * each tile it checks.
 */
using System.Collections;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Switch Health Effect", menuName = "Tools/Effects/SwitchHealth")]
    public class EffectSwitchHealth : EffecStrategy
    {
        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            Debug.Log("TRY TO SWITCH HEALTH");
            IToolDamage userDamagable = data.GetUser().GetUserGameObject().GetComponent<IToolDamage>();
            // This is read once, before the loop. With several targets, each target gets the
            // user's original health and the user ends with the last target's health. Example:
            // user 5 and targets 8 and 3 end as targets 5 and 5, user 3.
            int userHealth  =userDamagable.GetHealth();
            foreach (MapTile mapTile in data.GetAffectedTiles())
            {
                Debug.Log(mapTile.TilePos + "inside");
                foreach (MapEntity mapEntity in mapTile.GetEntities())
                {
                    if (mapEntity != null)
                    {
                        IToolDamage targetDamagable = mapEntity.GetComponent<IToolDamage>();
                        if (targetDamagable != null)
                        {
                            userDamagable.SetHealth(targetDamagable.GetHealth());
                            targetDamagable.SetHealth(userHealth);
                        }
                    }
                }
            }

            yield return null;
        }
    }
}
