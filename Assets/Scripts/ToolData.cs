/*
 * Per-use record of a tool action, built from a tool user, holding aim directions, targets,
 * affected, possible and missed tiles, upgrades and a cancel flag. The user's tile is captured at
 * creation, and ShiftAffectedTilesRelativeToStartPos moves the affected tiles by however far the
 * user has moved since then. StartCoroutine runs work on the user's game object, so that object
 * needs a MonoBehaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using JalveNor.Map;

/// <summary>
/// Contains all Kalles tool related stats
/// </summary>
public class ToolData
{
    IToolUser user;
    Vector3Int posAtEffectStart;

    IEnumerable<Vector3Int> aimDirections;
    IEnumerable<GameObject> targets;
    IEnumerable<MapTile> affectedTiles;
    IEnumerable<MapTile> possibleTiles;
    IEnumerable<MapTile> missedTiles;

    public Vector3Int playerPosAtEffectStart;

    bool cancelled;

    public bool targetSuccessfull;

    IEnumerable<ToolUpgrade> upgrades;

    public MapTile selectedTile;

    public Vector3Int singleAimDir;

    public ToolData(IToolUser user)
    {
        this.user = user;

        // Captured only here; ShiftAffectedTilesRelativeToStartPos measures the user's movement
        // against it.
        posAtEffectStart = user.GetTilePosition();
    }

    public Vector3Int GetPosAtEffectStart()
    {
        return posAtEffectStart;
    }

    public IEnumerable<MapTile> GetAffectedTiles()
    {
        return affectedTiles;
    }

    public IEnumerable<MapTile> GetPossibleTiles()
    {
        return possibleTiles;
    }

    public IEnumerable<MapTile> MissedTiles
    {
        get{ return missedTiles; }
        set{ missedTiles = value; }
    }

    public void SetAffectedTiles(IEnumerable<MapTile> affectedTiles)
    {
        this.affectedTiles = affectedTiles;
    }

    public void SetPossibleTiles(IEnumerable<MapTile> possibleTiles)
    {
        this.possibleTiles = possibleTiles;
    }

    public void ShiftAffectedTilesRelativeToStartPos()
    {
        // Example: a start of (2,0,0) and a current tile of (3,1,0) give an offset of (1,1,0),
        // which is added to each affected tile's position.
        Vector3Int offsetPos = user.GetTilePosition() - posAtEffectStart;

        if (affectedTiles != null)
            affectedTiles = OffsetTiles(offsetPos, affectedTiles);
    }

    /// <summary>
    /// Lazy iterator: MapManager lookups run only when the result is enumerated, against the map as
    /// it is then, and shifted positions with no map tile are dropped, so the result can hold fewer
    /// tiles than the input.
    /// </summary>
    IEnumerable<MapTile> OffsetTiles(Vector3Int offsetValue, IEnumerable<MapTile> mapTiles)
    {
        if (mapTiles == null)
            yield break;

        foreach (var mapTile in mapTiles)
        {
            MapTile tile = MapManager.instance.GetTile(mapTile.TilePos + offsetValue);
            if (tile != null)
            {
                yield return tile;
            }
        }
    }

    public IEnumerable<GameObject> GetTargets()
    {
        return targets;
    }

    public void SetAimDir(IEnumerable<Vector3Int> aimDir)
    {
        aimDirections = aimDir;
    }

    public IEnumerable<Vector3Int> GetAimDir()
    {
        return aimDirections;
    }

    public void SetTargets(IEnumerable<GameObject> targets)
    {
        this.targets = targets;
    }

    public IToolUser GetUser()
    {
        return user;
    }

    public void SetUpgrades(IEnumerable<ToolUpgrade> toolUpgrades)
    {
        upgrades = toolUpgrades;
    }

    public IEnumerable<ToolUpgrade> GetUpgrades()
    {
        return upgrades;
    }

    public void StartCoroutine(IEnumerator coroutine)
    {
        // Uses the first MonoBehaviour found on the user's object; the coroutine stops if that
        // object is disabled or destroyed.
        user.GetUserGameObject().GetComponent<MonoBehaviour>().StartCoroutine(coroutine);
    }

    public void Cancel()
    {
        cancelled = true;
    }

    public bool IsCancelled()
    {
        return cancelled;
    }


}
