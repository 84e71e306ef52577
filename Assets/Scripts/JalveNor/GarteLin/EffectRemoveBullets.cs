/*
 * For each affected tile, finds the colliders in a one-tile box centred on it. Every collider
 * whose IToolInteractable reports the BULLET tag is deactivated and gets a puff effect at its
 * position.
 */
using System.Collections;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Remove Bullets", menuName = "Tools/Effects/RemoveBullets")]
    public class EffectRemoveBullets : EffecStrategy
    {
        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            foreach (MapTile mapTile in data.GetAffectedTiles())
            {
                Vector3 worldPosition = mapTile.TilePos;
                // Half extents of 0.5 make a 1×1×1 box, the size of one tile cell.
                Collider[] colliders = Physics.OverlapBox(worldPosition, Vector3.one * 0.5f, Quaternion.identity);

                foreach (var hit in colliders)
                {
                    IToolInteractable interactable = hit.GetComponent<IToolInteractable>();
                    if (interactable != null)
                    {
                        // Interactables with any other tag are left as they are.
                        if (interactable.GetTag() == IToolInteractable.Tags.BULLET)
                        {
                            interactable.SetIsActive(false);
                            FxManager.instance.PlayPuff(hit.transform.position);
                        }
                    }
                }
            }

            yield return null;
        }
    }
}
