/*
 * Asks the tool's user to spawn a timed bomb on each affected tile that is not solid, and places
 * nothing when the affected tiles are null.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "EffectPlaceTimedBomb", menuName = "Tools/Effects/EffectPlaceTimedBomb")]
public class EffectPlaceTimedBomb : EffecStrategy
{
    [SerializeField] BombBase bombBase;
    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if (data.GetAffectedTiles() == null )
            yield break;

        foreach( var item in data.GetAffectedTiles()) { 
            // Bombs are spawned only on non-solid target tiles.
            if (!MapManager.instance.IsSolid(item.TilePos))
            {
                // The user's SpawnTimedBomb does the spawning, and this asset's bombBase is passed
                // along with the tile position.
                data.GetUser().SpawnTimedBomb(item.TilePos, bombBase);
            }
        
        }

        yield break;
    }
}
