/*
 * Plays the configured particle prefab at each non-null affected tile, one tile per frame. With no
 * affected tiles, it only logs a warning and ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ParticleFX", menuName = "Tools/Effects/PlayParticleFX")]
public class EffectPlayParticle : EffecStrategy
{
    [SerializeField] ParticleSystem particlePrefab;

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if(data.GetAffectedTiles() == null)
        {
            Debug.LogWarning("Nobody s here");
        }
        else
        {
            foreach(var item in data.GetAffectedTiles())
            {
                if (item != null)
                {
                    FxManager.instance.PlayParticle(particlePrefab, item.TilePos);
                }
                // The frame wait comes after every entry, null ones included.
                yield return null;
            }

            yield return null;
        }
    }

}
