/*
 * Targeting asset whose affected tiles are fixed when targeting starts: each true cell of
 * boolPattern, taken as an offset from the player's start position, is kept only where the map has
 * a tile. InitTargeting reports those tiles and places a pooled TargetMark on each. DoTargeting
 * changes nothing and is always valid, and EndTargeting hides the marks that were placed.
 */
using System.Collections;
using System.Collections.Generic;
using Array2DEditor;
using static CustomStructs;
using UnityEngine;

[CreateAssetMenu(fileName = "Target Pattern", menuName = "Tools/Targeting/Target Pattern")]
public class TargetPattern : TargetBase
{
    [SerializeField] private Array2DBool boolPattern;

    public override void InitTargeting(ToolData data)
    {
        // GetTilesInPattern is a lazy iterator, so the loop below runs the pattern and map lookups
        // a second time.
        data.SetAffectedTiles(GetTilesInPattern(data.playerPosAtEffectStart));
        activeMarks = new List<TargetMark>();
        foreach (var tile in GetTilesInPattern(data.playerPosAtEffectStart))
        {
            var mark = ToolMarkPool.instance.GetMark();
            if (mark == null)
            {
                // When the pool runs out, the marks placed so far stay listed and are hidden by
                // EndTargeting; the affected tiles are already set.
                Debug.LogError("no mark available");
                return;
            }
            mark.gameObject.SetActive(true);
            mark.transform.position = tile.TilePos;
            activeMarks.Add(mark);
        }
    }

    List<TargetMark> activeMarks = new List<TargetMark>();

    public override TargetState DoTargeting(ToolData data, CustomInput input)
    {

        return TargetState.TARGETVALID;
    }

    public override void EndTargeting(ToolData data)
    {
        HideMarks();
    }

    void HideMarks()
    {
        foreach (var mark in activeMarks)
        {
            mark.gameObject.SetActive(false);
        }
    }

    IEnumerable<MapTile> GetTilesInPattern(Vector3Int basePos)
    {
        var possiblePositions = Array2DHelper.BoolArrayToVector3IntDir(boolPattern);

        foreach (var pos in possiblePositions)
        {
            var tilePos = basePos + pos;
            var tile = MapManager.instance.GetTile(tilePos);

            if (tile != null)
            {
                yield return tile;
            }
        }
    }

    public override float GetTargetValue()
    {
        // Counts every true cell, including offsets that fall off the map.
        int trueVals = 0;

        foreach (bool cell in boolPattern)
        {
            if (cell)
            {
                trueVals += 1;
            }
        }

        return trueVals;
    }
}
