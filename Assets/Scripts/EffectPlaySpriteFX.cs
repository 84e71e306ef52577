/*
 * Plays a sprite animation trigger at each affected tile, all in the same frame, and finishes one
 * frame later. Null tiles are skipped with a warning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpriteFX", menuName = "Tools/Effects/PlaySpriteFX")]
public class EffectPlaySpriteFX : EffecStrategy
{
    [SerializeField] SpriteFXTriggers animTrigger;

    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        var affectedTiles = data.GetAffectedTiles();
        if(affectedTiles == null)
        {
            yield break;
        }
        foreach(var tile in affectedTiles)
        {
            if (tile == null)
            {
                Debug.LogWarning("A tile in GetAffectedTiles() is null");
                continue;
            }
            // With no FxManager instance, the call is skipped rather than throwing.
            FxManager.instance?.PlaySpriteFX(tile.TilePos, animTrigger);
        }


        yield return null;
    }

    
}
