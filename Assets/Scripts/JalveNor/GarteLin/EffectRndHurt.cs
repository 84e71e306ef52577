/*
 * Deals random damage to every damageable entity on the affected tiles. The upper limit of the
 * roll is raised by the sum of the upgrades' damageIncrease. GetDamagable lazily flattens the
 * tiles into their IToolDamage components, and each one rolls its own damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Rnd Hurt Effect", menuName = "Tools/Effects/RndHurt")]
    public class EffectRndHurt : EffecStrategy
    {
        [SerializeField] private int minEffect = 1;
        [SerializeField] private int maxEffect = 3;

        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            if (data.GetAffectedTiles() == null)
                yield break;
            int extraDamage = 0;
            // Null upgrades add nothing to the range.
            if(data.GetUpgrades() != null)
                foreach (ToolUpgrade upgrade in data.GetUpgrades())
                    extraDamage += upgrade.damageIncrease;
            foreach (IToolDamage damagable in GetDamagable(data.GetAffectedTiles()))
            {
                // The int overload excludes the max. Example: minEffect 1 and maxEffect 3 give 1
                // or 2. With one upgrade of damageIncrease 2 the roll is 1 to 4.
                int randomDamage = Random.Range(minEffect,maxEffect + extraDamage);
                damagable.RemoveCompleteHealth(randomDamage,data.GetUser().GetUserGameObject());
            }
            yield return null;
        }
        
        /// <summary>
        /// Skips null entities and those without IToolDamage. The tiles are only walked while the
        /// caller enumerates.
        /// </summary>
        private  IEnumerable<IToolDamage> GetDamagable(IEnumerable<MapTile> mapTiles)
        {
            foreach (MapTile mapTile in mapTiles)
            {
                foreach (MapEntity mapEntity in mapTile.GetEntities())
                {
                    if (mapEntity != null)
                    {
                        IToolDamage entityDamagable = mapEntity.GetComponent<IToolDamage>();
                        if (entityDamagable != null)
                            yield return entityDamagable;
                    }
                    
                }
            }
        }
    }
}
