/*
 * Damages each IToolDamage entity on every affected tile by an amount that shrinks with its
 * distance from the user. That amount is scaled by a random factor and the user's damage modifier.
 * An explosion effect then plays at each tile. A null tile list ends the effect at once.
 */
using System.Collections;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Random Hurt Effect", menuName = "Tools/Effects/Random Hurt Effect")]
    public class EffectRandomDistanceDepHurt : EffecStrategy
    {
        [SerializeField] private int maxEffect = 10;

        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            if (data.GetAffectedTiles() == null)
                yield break;

            foreach (MapTile mapTile in data.GetAffectedTiles())
            {
                foreach (MapEntity mapEntity in mapTile.GetEntities())
                {
                    if (mapEntity == null)
                        continue;
                    IToolDamage targetDamagable = mapEntity.GetComponent<IToolDamage>();
                    if (targetDamagable == null)
                        continue;

                    var distance = Vector3.Distance(data.GetUser().GetPosition(), mapEntity.transform.position);
                    // Example: maxEffect 10 and an entity 3 units away give 7. Beyond 10 units the
                    // value goes negative and is passed on as it is.
                    var value = maxEffect - distance;
                    // The float overload includes both ends. Example: factor 1.2 with modifier 1
                    // turns 7 into 8.4, which rounds to 8.
                    float randomness = Random.Range(0.5f, 1.5f);
                    int damage = Mathf.RoundToInt(value * (randomness *  data.GetUser().GetDamageModifier()));
                    targetDamagable.RemoveCompleteHealth(damage,data.GetUser().GetUserGameObject());
                }

                // This plays for every tile, even one with no damageable entity.
                FxManager.instance.PlayExplodeFX(mapTile.TilePos);
            }

            yield break;
        }
    }
}
