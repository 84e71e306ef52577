/*
 * Targeting asset that scatters marker objects over a pattern of grid offsets around the player's
 * start position and re-rolls them on a timer. InitTargeting builds or rebuilds the marker pool,
 * turns each true cell of aimPattern into an absolute position and arms the timer. DoTargeting
 * then, every updateSpeed seconds, moves each marker to a random one of those positions and
 * reports the map tiles under them as the affected tiles. EndTargeting hides the markers, which
 * are kept for the next InitTargeting.
 */
using System.Collections.Generic;
using Array2DEditor;
using static CustomStructs;
using UnityEngine;


[CreateAssetMenu(fileName = "JumpingTarget", menuName = "Tools/Targeting/JumpingTarget")]
public class TargetJumpingAim : TargetBase
{
    [SerializeField] private float updateSpeed = 0.1f;
    [SerializeField] private int aimAmmount = 1;
    [SerializeField] private Array2DBool aimPattern;
    [SerializeField] private GameObject aimMarkPrefab;
    private List<GameObject> aimMarks;
    private List<Vector3Int> aimPositions = new List<Vector3Int>();
    float timePassed;

    Vector3Int currPosition;
    Vector3Int[] targetPosContainer;

    public override void InitTargeting(ToolData data)
    {
        // The pool is rebuilt when it is absent, smaller than aimAmmount, or holds a destroyed
        // mark (Unity's null check); the old marks are destroyed first. A larger pool is kept, and
        // DoTargeting moves every mark in it.
        if (aimMarks == null || aimMarks.Count < aimAmmount || ContainsEmptyObject(aimMarks))
        {
            if (aimMarks != null)
            {
                for (int i = 0; i < aimMarks.Count; i++)
                {
                    Destroy(aimMarks[i]);
                }
            }
            aimMarks = new List<GameObject>();
            for (int i = 0; i < aimAmmount; i++)
            {
                aimMarks.Add(Instantiate(aimMarkPrefab));
            }
        }
        if(targetPosContainer == null || targetPosContainer.Length < aimAmmount)
        {
            targetPosContainer = new Vector3Int[aimAmmount];
        }
        foreach (var mark in aimMarks)
        {
            mark.SetActive(true);
        }

        aimPositions = new List<Vector3Int>();
        var possiblePositions = Array2DHelper.BoolArrayToVector3IntDir(aimPattern);

        foreach (var pos in possiblePositions)
        {
            aimPositions.Add(pos + data.playerPosAtEffectStart);
        }

        // Starting at updateSpeed makes the first DoTargeting call place the marks at once instead
        // of after one interval.
        timePassed = updateSpeed;
    }

    private bool ContainsEmptyObject(List<GameObject> marks)
    {
        foreach (var mark in marks)
        {
            if(mark == null)
            {
                return true;
            }
        }

        return false;
    }

    public override TargetState DoTargeting(ToolData data, CustomInput input)
    {

        if (timePassed >= updateSpeed)
        {
            List<MapTile> hitTiles = new List<MapTile>();
            for (int i = 0; i < aimMarks.Count; i++)
            {
                // Each mark draws independently, so two marks can share a position and the same
                // tile can be listed twice; a position with no map tile moves a mark but adds no
                // tile.
                int randIndex = Random.Range(0, aimPositions.Count);
                currPosition = aimPositions[randIndex];
                aimMarks[i].transform.position = currPosition;
                var tile = MapManager.instance.GetTile(currPosition);
                if (tile != null)
                {
                    hitTiles.Add(tile);
                }
            }
            data.SetAffectedTiles(hitTiles.ToArray());
            timePassed = 0;
        }

        timePassed += Time.deltaTime;

        // Always TARGETVALID: the jumping marks always give a target to confirm.
        return TargetState.TARGETVALID;
    }

    public override void EndTargeting(ToolData data)
    {
        foreach (var mark in aimMarks)
        {
            mark.SetActive(false);
        }
    }

    public override float GetTargetValue()
    {
        return aimAmmount;
    }

}
