using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EffectPlaceHole", menuName = "Tools/Effects/EffectPlaceHole")]
public class EffectPlaceHole : EffecStrategy
    {
    /// <summary>
    /// Unlike most effects there is no null check, so null affected tiles throw here.
    /// </summary>
    public override IEnumerator DoingEffectViaUser(ToolData data)
    {
        foreach(var item in data.GetAffectedTiles()) {

            // The hole goes in the tile below the target, and only if that tile is solid.
            Vector3Int holePos = item.TilePos + Vector3Int.down ;
            Debug.Log(holePos);
            if (MapManager.instance.IsSolid(holePos)){
                Hole.instance.PlaceHole(holePos);
            }
        }

        yield return null;
    }

    }
