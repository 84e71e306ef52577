using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the player on the tile map, one tile a step. The map entity goes to the new tile at once,
/// so the world sees the player there during the world step; the transform follows in a short
/// tween. A step into a solid tile or off the map is refused and only turns the player. A step
/// onto a tile without ground makes the player fall (GameEventManager.PlayerFalls).
/// </summary>
public class PlayerMovementTileBased : MonoBehaviour, ITempSaveable
{
    [SerializeField] private MapEntity myEntity;
    /// <summary>
    /// Tiles per second of the walk tween, e.g. 5 takes 0.2 s a step.
    /// </summary>
    [SerializeField] private float walkSpeed = 5f;

    /// <summary>
    /// The new facing direction (a unit step on the grid), raised only when it changes.
    /// </summary>
    public Action<Vector3> OnMoveDirChanged;

    private Vector3Int lookDir = Vector3Int.back;
    private Vector3Int startPos;
    private Vector3Int endPos;
    private bool walking;

    public Vector3Int LookDir => lookDir;

    private void OnValidate()
    {
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
    }

    /// <summary>
    /// A step may go where nothing solid stands and the map goes on; ground is not asked for,
    /// stepping into a gap is allowed and ends in a fall.
    /// </summary>
    public bool CanWalk(Vector3Int dir)
    {
        return MapManager.instance.IsWalkable(myEntity.GetTilePos() + dir);
    }

    public void LookTo(Vector3Int dir)
    {
        if (dir == lookDir)
        {
            return;
        }

        lookDir = dir;
        OnMoveDirChanged?.Invoke(dir);
        GameEventManager.instance.ChangedWalkDir(dir);
    }

    /// <summary>
    /// One step in dir; the caller checks CanWalk first. Ends when the tween is done or a beam
    /// took the player elsewhere.
    /// </summary>
    public IEnumerator Walk(Vector3Int dir)
    {
        LookTo(dir);

        startPos = myEntity.GetTilePos();
        endPos = startPos + dir;
        MapManager.instance.MoveEntity(myEntity, endPos);
        GameEventManager.instance.AnticipateWalk();

        walking = true;
        float progress = 0;
        while (walking && progress < 1)
        {
            progress += Time.deltaTime * walkSpeed;
            transform.position = Vector3.Lerp(startPos, endPos, progress);
            yield return null;
        }

        if (!walking)
        {
            yield break;
        }

        walking = false;
        transform.position = endPos;

        if (!MapManager.instance.IsGrounded(endPos))
        {
            GameEventManager.instance.PlayerStateChanged(PlayerStates.Fall);
            GameEventManager.instance.PlayerFalls(gameObject);
        }
    }

    /// <summary>
    /// Drops what is left of a walk (a tool effect may have moved the player) and puts the
    /// transform back onto the player's map tile.
    /// </summary>
    public void ResetWalkValues()
    {
        walking = false;
        startPos = myEntity.GetTilePos();
        endPos = startPos;
        transform.position = startPos;
    }

    /// <summary>
    /// Puts the player on the tile at once, on the map and in the world.
    /// </summary>
    public void BeamTo(Vector3Int tilePos)
    {
        MapManager.instance.MoveEntity(myEntity, tilePos);
        ResetWalkValues();
    }

    /// <summary>
    /// Beams like BeamTo, announces the room change and lets the camera jump after the player
    /// before the beam counts as done.
    /// </summary>
    public IEnumerator DoBeamWithCamUpdate(Vector3Int tilePos)
    {
        BeamTo(tilePos);
        GameEventManager.instance.PlayerSwitchedRoom(tilePos);
        FindAnyObjectByType<CameraController>().JumpToPlayer();
        yield return null;
    }

    // Rewinds (death, fall) put the player back on the tile it had at the last save.
    public object GetSaveInfos()
    {
        return myEntity.GetTilePos();
    }

    public void ApplySave(object _infos)
    {
        BeamTo((Vector3Int)_infos);
    }
}
