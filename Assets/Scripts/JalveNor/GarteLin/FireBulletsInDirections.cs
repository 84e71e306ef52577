/*
 * Fires the configured bullet's stats through the user once for each entry in shootDirections,
 * 0.02 seconds apart.
 */
using System.Collections;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Fire Bullets In Dir", menuName = "Tools/Effects/Fire Bullets In Dir")]
    public class FireBulletsInDirections : EffecStrategy
    {
        [SerializeField] private BulletBase bullet;

        [SerializeField] private Vector3Int[] shootDirections;
        
        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            foreach (var shootDirection in shootDirections)
            {
                data.GetUser().Shoot(bullet.BulletStats,shootDirection);
                yield return new WaitForSeconds(0.02f);
            }

            yield return null;
        }

        /// <summary>
        /// Adds the bullet's value once per direction. Example: 4 directions with bullet value 2
        /// give 8; no directions give 0.
        /// </summary>
        public override float GetEffectValue()
        {
            float value = 0;
            foreach (var shootDirection in shootDirections)
                value += bullet.GetBulletValue();
            
            return value;
        }
    }
}
