/*
 * Collects, for the user, every CollectableTrigger whose collider overlaps a one-tile box on an
 * affected tile. A ToolSpecial sprite effect plays where each one was.
 */
using System.Collections;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Suck Collectable", menuName = "Tools/Effects/SuckCollectable")]
    public class EffectSuckCollectables : EffecStrategy
    {
        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            foreach (var tile in data.GetAffectedTiles())
            {
                Vector3 worldPosition = tile.TilePos;
                // Half extents of 0.5 give a box the size of one tile cell around the tile
                // position.
                Collider[] colliders = Physics.OverlapBox(worldPosition, Vector3.one * 0.5f, Quaternion.identity);

                foreach (var hit in colliders)
                {
                    CollectableTrigger collectable = hit.GetComponent<CollectableTrigger>();
                    if (collectable != null)
                    {
                        collectable.Collect(data.GetUser());
                        FxManager.instance.PlaySpriteFX(collectable.transform.position,SpriteFXTriggers.ToolSpecial);
                    }
                }
            }

            yield return null;
        }

        /// <summary>
        /// A fixed value, whatever the number of tiles or collectables.
        /// </summary>
        public override float GetEffectValue()
        {
            return 5f;
        }
    }
}
