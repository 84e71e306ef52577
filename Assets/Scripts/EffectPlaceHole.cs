/*
 * Digs a hole one tile below each affected tile when the position there is solid, logging each
 * position it checks. An affected tile above non-solid ground leaves nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EffectPlaceHole", menuName = "Tools/Effects/EffectPlaceHole")]
public class EffectPlaceHole : EffecStrategy
    {
    /// <summary>
    /// Does nothing without affected tiles, as most effects.
    /// </summary>
    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        if (data.GetAffectedTiles() == null)
            yield break;

        foreach(var item in data.GetAffectedTiles()) {

            // Vector3Int.down lowers y by one, so a tile at (2,1,3) checks (2,0,3).
            Vector3Int holePos = item.TilePos + Vector3Int.down ;
            Debug.Log(holePos);
            if (MapManager.instance.IsSolid(holePos)){
                Hole.instance.PlaceHole(holePos);
            }
        }

        yield return null;
    }

    }
