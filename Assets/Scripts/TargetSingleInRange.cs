/*
 * Targeting asset that lets the user choose one tile from a region around their start position.
 * InitTargeting picks the region pattern by the summed patternLevel of the tool's upgrades and
 * collects the tiles it covers. It filters them by the grounded, free and line-of-sight flags into
 * the possible tiles, gathers the tiles that fail any of those tests as missed tiles, and shows
 * marker pools for both. DoTargeting selects by mouse hover or by stepping with KeyboardAimAxis,
 * raising NewTargetSelected when the choice changes. EndTargeting commits the selection as the
 * single affected tile only if it is still a possible tile, then hides all marks.
 */
using Array2DEditor;
using static CustomStructs;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Target Single In Range", menuName = "Tools/Targeting/Single in Range")]
public class TargetSingleInRange : TargetBase
{
    [SerializeField]
    private GameObject aimMarkPrefab;
    [SerializeField]
    private float targetSetDelay = 0.1f;

    [SerializeField]
    DirectionMark directionMarkPrefab;
    DirectionMark directionMarkInstance;

    [SerializeField]
    private bool relativeToLastSelected = true;
    /// <summary>
    /// Dot-product threshold for FilterAllTilesInDir: 0.05 lets through tiles up to about 87
    /// degrees off the aim direction, nearly the whole half-plane ahead.
    /// </summary>
    private float targetDirectionSnap = 0.05f;
    private GameObject aimMark;

    [SerializeField]
    private GameObject possibleMarkPrefab;
    [SerializeField]
    private GameObject missedMarkPrefab;
    private List<GameObject> possibleMarks;
    private List<GameObject> missedMarks;

    [SerializeField] bool mustBeGrounded;
    [SerializeField] bool mustBeFree;
    [SerializeField] bool mustBeInLineOfSight;
    [SerializeField] bool showPushFeedback;

    [SerializeField]
    LayerMask layerMask;

    [SerializeField]
    private Array2DBool[] possibleRegions;

    List<Vector3Int> directions;

    /// <summary>
    /// Seconds left before held keyboard input may step the selection again.
    /// </summary>
    private float waitingForTargetSwitch;



    /// <summary>
    /// Editor-time check that only logs errors for missing patterns or mark prefabs.
    /// </summary>
    private void OnValidate()
    {
        if (possibleRegions == null || possibleRegions.Length == 0)
        {
            Debug.LogError("Warning no patterns assigned to " + this.name);
        }

        if (possibleMarkPrefab == null || missedMarkPrefab == null || aimMarkPrefab == null)
        {
            Debug.LogError("Missing markprefab on " + this.name);
        }
    }

    void InitPushMark()
    {
        if (directionMarkInstance == null)
        {
            directionMarkInstance = Instantiate(directionMarkPrefab);
        }
    }

    public override void InitTargeting(ToolData data)
    {
        if (showPushFeedback)
        {
            InitPushMark();
        }

        int toolPower = 0;

        foreach (var upgrade in data.GetUpgrades())
        {
            toolPower += upgrade.patternLevel;
        }
        // Example: upgrades with patternLevel 1 and 2 sum to 3, which is clamped to 2 when there
        // are three regions. With an empty possibleRegions the range is 0 to -1, and Math.Clamp
        // throws.
        toolPower = System.Math.Clamp(toolPower, 0, possibleRegions.Length - 1);

        directions = Array2DHelper.BoolArrayToVector3IntDir(possibleRegions[toolPower]);

        if (aimMark == null)
        {
            aimMark = Instantiate(aimMarkPrefab);
        }
        // Pools are rebuilt when missing, too small for this pattern's offsets, or when their
        // first mark was destroyed; larger pools are kept, and MarkTiles hides the surplus.
        if (possibleMarks == null || possibleMarks.Count < directions.Count || possibleMarks[0] == null)
        {
            possibleMarks = new List<GameObject>();
            for (int i = 0; i < directions.Count; i++)
            {
                var mark = Instantiate(possibleMarkPrefab);
                possibleMarks.Add(mark);
            }
        }

        if (missedMarks == null || missedMarks.Count < directions.Count || missedMarks[0] == null)
        {
            missedMarks = new List<GameObject>();
            for (int i = 0; i < directions.Count; i++)
            {
                var mark = Instantiate(missedMarkPrefab);
                missedMarks.Add(mark);
            }
        }


        // Clearing the selection makes keyboard aiming start from the player and keeps
        // EndTargeting from committing a tile from an earlier use.
        data.selectedTile = null;
        aimMark.SetActive(true);

        // The lookups and filters are lazy iterators, evaluated against the map whenever the
        // sequences are enumerated.
        var availableTiles = GetTilesArround(data.playerPosAtEffectStart, directions);
        if (mustBeGrounded) availableTiles = FilterGrounded(availableTiles, mustBeGrounded);
        if (mustBeFree) availableTiles = FilterWalkable(availableTiles, mustBeFree);
        if (mustBeInLineOfSight) availableTiles = FilterLineOfSight(availableTiles, data.playerPosAtEffectStart, layerMask, true);

        // The missed tiles are the union of tiles failing ground, free or sight, taken whatever
        // the must flags say.
        var unavailableTiles = GetTilesArround(data.playerPosAtEffectStart, directions);
        // Passing false keeps the tiles that fail each test instead of the ones that pass.
        var notAvailableByFloor = FilterGrounded(unavailableTiles, false);
        var notAvailableByFree = FilterWalkable(unavailableTiles, false);
        var notAvailableByView = FilterLineOfSight(unavailableTiles, data.playerPosAtEffectStart, layerMask, false);

        // Union drops a tile equal to one already taken, so a tile that fails two tests is listed
        // once.
        unavailableTiles = notAvailableByFloor.Union(notAvailableByFree).Union(notAvailableByView);

        data.MissedTiles = unavailableTiles;

        data.SetPossibleTiles(availableTiles);

        Vector3Int startPos = data.GetUser().GetTilePosition();


        // The aim mark starts on the user's current tile, which need not be a possible tile.
        aimMark.transform.position = startPos;

        MarkTiles(data.GetPossibleTiles(), possibleMarks);
        MarkTiles(data.MissedTiles, missedMarks);
    }

    public override TargetState DoTargeting(ToolData data, CustomInput input)
    {
        if (input.scheme == InputScheme.MouseAndKeyboard)
        {
            return MouseAim(data, input);
        }
        else
        {
            return KeyboardAim(data, input);
        }


    }

    private TargetState MouseAim(ToolData data, CustomInput input)
    {
        var mouseOverTile = GetMouseOverTile(data.playerPosAtEffectStart.y, input.MouseWorldPosition);
        if (mouseOverTile != null)
        {
            if (IsPartof(data.GetPossibleTiles(), mouseOverTile.TilePos))
            {
                // NewTargetSelected fires only when hovering moves onto a different possible tile.
                if (data.selectedTile != mouseOverTile)
                {
                    GameEventManager.instance.NewTargetSelected(mouseOverTile.TilePos);
                }
                data.selectedTile = mouseOverTile;
                aimMark.transform.position = data.selectedTile.TilePos;
                aimMark.SetActive(true);
                if (showPushFeedback)
                {
                    UpdatePushMark(data);
                }
                return TargetState.TARGETVALID;
            }
            else
            {

                // Hovering a tile outside the possible set clears the selection and hides the aim
                // and push marks.
                data.selectedTile = null;
                aimMark.SetActive(false);
                if (showPushFeedback)
                {
                    directionMarkInstance.SetActive(false);
                }
                return TargetState.NOVALIDTARGET;
            }

        }

        data.selectedTile = null;
        aimMark.SetActive(false);
        if (showPushFeedback)
        {
            directionMarkInstance.SetActive(false);
        }
        return TargetState.NOVALIDTARGET;
    }

    private TargetState KeyboardAim(ToolData data, CustomInput input)
    {
        var targetDir = (Vector3)VectorHelper.GetCardinalDirection(input.KeyboardAimAxis);
        MapTile playerTile = MapManager.instance.GetTile(data.GetUser().GetTilePosition());
        Vector3Int pos = playerTile.TilePos;
        // With relativeToLastSelected, steps are measured from the current selection, so repeated
        // presses walk across the region; otherwise every step starts from the player's tile.
        if (data.selectedTile != null && relativeToLastSelected)
        {
            pos = data.selectedTile.TilePos;
        }

        if (data.selectedTile == null)
        {
            waitingForTargetSwitch = 0;
        }

        // When relativeToLastSelected is set, this result is replaced below by the same filter
        // applied around pos.
        var tiles = FilterAllTilesInDir(playerTile.TilePos, targetDir, data.GetPossibleTiles());

        if (relativeToLastSelected)
        {
            tiles = FilterAllTilesInDir(pos, targetDir, data.GetPossibleTiles());
        }

        if (tiles.Any())
        {

            if (input.KeyboardAimAxis.magnitude != 0)
            {
                // Throttle: a step happens once the countdown is spent, then rearms it to
                // targetSetDelay while the axis is held. With 0.1 s and 0.03 s frames the
                // countdown goes 0.07, 0.04, 0.01, -0.02, so the fifth frame after a step moves
                // again.
                if (waitingForTargetSwitch <= 0)
                {
                    // Picks the candidate nearest to the point one tile beyond pos in the aim
                    // direction.
                    var selectedTile = GetClosestTileToPoint(pos + targetDir, tiles);
                    if (data.selectedTile != selectedTile)
                    {
                        GameEventManager.instance.NewTargetSelected(selectedTile.TilePos);
                    }
                    data.selectedTile = selectedTile;
                    if (data.selectedTile != null)
                    {
                        waitingForTargetSwitch = targetSetDelay;
                    }
                }
                else
                {
                    waitingForTargetSwitch -= Time.deltaTime;
                }

            }
        }


        // Releasing the axis resets the countdown, so the next press acts at once.
        if (targetDir.magnitude == 0)
        {
            waitingForTargetSwitch = 0;
        }

        // With nothing selected, the possible tile nearest pos plus the aim direction is chosen
        // and no event is raised; with no input, that is the tile nearest the player.
        if (data.selectedTile == null)
        {
            Vector3 selectionPoint = pos + targetDir;
            data.selectedTile = GetClosestTileToPoint(selectionPoint, data.GetPossibleTiles());

        }

        if (data.selectedTile != null)
        {
            aimMark.transform.position = data.selectedTile.TilePos;
            return TargetState.TARGETVALID;
        }

        return TargetState.NOVALIDTARGET;
    }

    public override void EndTargeting(ToolData data)
    {
        // A tile selected earlier is committed only while it is still among the possible tiles.
        if (data.selectedTile != null && IsPartof(data.GetPossibleTiles(), data.selectedTile.TilePos))
        {
            data.SetAffectedTiles(new MapTile[] { data.selectedTile });
        }
        else
        {
            data.SetAffectedTiles(null);
            data.MissedTiles = data.GetAffectedTiles();
            data.SetAffectedTiles(null);
        }

        SetMarkVis(false, possibleMarks);
        SetMarkVis(false, missedMarks);
        aimMark.SetActive(false);
        waitingForTargetSwitch = 0;
    }

    void UpdatePushMark(ToolData data)
    {
        // The push mark sits beyond the selected tile by the full start-to-tile offset: a start of
        // (0,0,0) and a tile at (2,0,0) put it at (4,0,0), with the sprite chosen from (2,0,0).
        var dir = data.selectedTile.TilePos - data.playerPosAtEffectStart;
        var pos = data.selectedTile.TilePos + dir;

        directionMarkInstance.transform.position = pos;
        directionMarkInstance.SetActive(true);
        directionMarkInstance.SetSprite(dir);
    }

    void SetMarkVis(bool visible, List<GameObject> marks)
    {
        foreach (var mark in marks)
        {
            mark.SetActive(visible);
        }
    }

    bool IsPartof(IEnumerable<MapTile> tiles, Vector3Int pos)
    {
        foreach (var tile in tiles)
        {
            if (tile.TilePos == pos)
            {
                return true;
            }
        }
        return false;
    }

    MapTile GetClosestTileToPoint(Vector3 point, IEnumerable<MapTile> mapTiles)
    {
        // Starting at 10000 means tiles at least that far away are never picked; an empty input
        // returns null, and ties keep the earlier tile.
        float closestDistance = 10000;
        MapTile bestResult = null;

        foreach (var tile in mapTiles)
        {
            float dist = Vector3.Distance(tile.TilePos, point);
            if (dist < closestDistance)
            {
                bestResult = tile;
                closestDistance = dist;
            }
        }

        return bestResult;

    }

    IEnumerable<MapTile> FilterAllTilesInDir(Vector3Int basePos, Vector3 dir, IEnumerable<MapTile> possibleTile)
    {
        foreach (var tile in possibleTile)
        {
            // A tile at basePos normalizes to zero, and so does a zero dir; either gives a dot of
            // 0, so neither passes the threshold.
            if (Vector3.Dot(((Vector3)(tile.TilePos - basePos)).normalized, dir.normalized) > targetDirectionSnap)
            {
                yield return tile;
            }
        }
    }

    /// <summary>
    /// Assigns marks to tiles in enumeration order and hides the rest; markList needs at least as
    /// many entries as there are tiles.
    /// </summary>
    public void MarkTiles(IEnumerable<MapTile> tiles, List<GameObject> markList)
    {
        int tileCount = 0;

        foreach (var tile in tiles)
        {
            markList[tileCount].transform.position = tile.TilePos;
            markList[tileCount].SetActive(true);
            tileCount++;
        }
        if (tileCount <= markList.Count)
        {
            for (int i = tileCount; i < markList.Count; i++)
            {
                markList[i].SetActive(false);
            }
        }
    }

    IEnumerable<MapTile> GetTilesArround(Vector3Int point, List<Vector3Int> directions)
    {
        foreach (var dir in directions)
        {
            Vector3Int tilePos = point + dir;
            // Skips the zero offset, so the centre tile is never a candidate, and skips offsets
            // that have no map tile.
            if (tilePos != point && MapManager.instance.GetTile(tilePos) != null)
            {
                yield return MapManager.instance.GetTile(tilePos);
            }
        }
    }

    /// <summary>
    /// isGrounded chooses whether the tiles that pass or the tiles that fail the test are kept;
    /// FilterWalkable works the same way.
    /// </summary>
    IEnumerable<MapTile> FilterGrounded(IEnumerable<MapTile> tiles, bool isGrounded)
    {
        foreach (var tile in tiles)
        {
            if (MapManager.instance.IsGrounded(tile.TilePos) == isGrounded)
            {
                yield return tile;
            }
        }
    }

    IEnumerable<MapTile> FilterWalkable(IEnumerable<MapTile> tiles, bool isWalkable)
    {
        foreach (var tile in tiles)
        {
            if (MapManager.instance.IsWalkable(tile.TilePos) == isWalkable)
            {
                yield return tile;
            }
        }
    }

    public override float GetTargetValue()
    {
        return 1;
    }
}
