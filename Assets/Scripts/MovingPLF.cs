using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A moving platform, advanced once per world step by the driver: each step it moves one tile in
/// the next of its directions (taken in turn and repeated, e.g. right, right, left, left goes two
/// tiles and back). The MapEntities in its hierarchy are its blocks; whatever stands on a block
/// rides along. A step into something solid that is not part of the move waits until the way is
/// free; a rider whose way is blocked stays behind. A switch (SetActive) stops and starts it.
/// </summary>
public class MovingPLF : MonoBehaviour
{
    [SerializeField] private Vector3Int[] moveDirs = { Vector3Int.right, Vector3Int.left };
    [SerializeField] private bool isActive = true;
    [SerializeField] private float tweenSpeed = 4f;

    public Action<MovingPLF> OnMoved;

    float maxDistanceForVisualTweening = 10f;
    private int dirIndex;

    // The move of the current step: the transforms that go along and where they go.
    private List<Transform> movingTransforms = new List<Transform>();
    private List<Vector3> fromPositions = new List<Vector3>();
    private List<Vector3> toPositions = new List<Vector3>();

    public void SetActive(bool _isActive)
    {
        isActive = _isActive;
    }

    /// <summary>
    /// True only within 10 units of the reference point, as for Drivens.
    /// </summary>
    public bool ShowTweening(Vector3 referencePoint)
    {
        return Vector3.Distance(transform.position, referencePoint) < maxDistanceForVisualTweening;
    }

    public IEnumerator Progress(Func<bool> skippCondition)
    {
        if (!MoveOnMap())
        {
            yield break;
        }

        float progress = 0;
        while (progress < 1)
        {
            if (skippCondition())
            {
                progress = 1;
            }
            progress += Time.deltaTime * tweenSpeed;
            SetTransforms(progress);
            yield return null;
        }

        SetTransforms(1);
        OnMoved?.Invoke(this);
    }

    public void Instant()
    {
        if (!MoveOnMap())
        {
            return;
        }

        SetTransforms(1);
        OnMoved?.Invoke(this);
    }

    /// <summary>
    /// Moves the blocks and riders on the map at once and notes their transforms' way; false when
    /// the platform does not move this step.
    /// </summary>
    private bool MoveOnMap()
    {
        movingTransforms.Clear();
        fromPositions.Clear();
        toPositions.Clear();

        if (!isActive || moveDirs.Length == 0)
        {
            return false;
        }

        Vector3Int dir = moveDirs[dirIndex];
        MapEntity[] blocks = GetComponentsInChildren<MapEntity>();

        List<MapEntity> moving = new List<MapEntity>(blocks);
        List<MapEntity> riders = new List<MapEntity>();
        foreach (MapEntity block in blocks)
        {
            MapEntity[] above = MapManager.instance.GetEntities(block.GetTilePos() + Vector3Int.up);
            if (above == null)
            {
                continue;
            }
            foreach (MapEntity entity in above)
            {
                if (!moving.Contains(entity))
                {
                    moving.Add(entity);
                    riders.Add(entity);
                }
            }
        }

        foreach (MapEntity block in blocks)
        {
            if (BlockedFor(block.GetTilePos() + dir, moving))
            {
                return false;
            }
        }

        dirIndex = (dirIndex + 1) % moveDirs.Length;

        movingTransforms.Add(transform);
        fromPositions.Add(transform.position);
        toPositions.Add(transform.position + dir);

        foreach (MapEntity block in blocks)
        {
            MapManager.instance.MoveEntity(block, block.GetTilePos() + dir);
        }

        foreach (MapEntity rider in riders)
        {
            Vector3Int target = rider.GetTilePos() + dir;
            if (BlockedFor(target, moving))
            {
                continue;
            }
            MapManager.instance.MoveEntity(rider, target);
            movingTransforms.Add(rider.transform);
            fromPositions.Add(rider.transform.position);
            toPositions.Add(target);
        }

        return true;
    }

    /// <summary>
    /// Something solid that does not move along stands on the tile, or the tile is off the map.
    /// </summary>
    private bool BlockedFor(Vector3Int tilePos, List<MapEntity> moving)
    {
        MapEntity[] entities = MapManager.instance.GetEntities(tilePos);
        if (entities == null)
        {
            return true;
        }
        foreach (MapEntity entity in entities)
        {
            if (entity.IsSolid && !moving.Contains(entity))
            {
                return true;
            }
        }
        return false;
    }

    // The platform itself comes first, so riders parented to it (ParentTrigger) are set after it
    // and end where they belong.
    private void SetTransforms(float progress)
    {
        for (int i = 0; i < movingTransforms.Count; i++)
        {
            movingTransforms[i].position = Vector3.Lerp(fromPositions[i], toPositions[i], progress);
        }
    }
}
