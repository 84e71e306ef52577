/*
 * Base for movement assets: subclasses place an entity at a given progress between two positions
 * and rotations. GetMoveAction returns that Move method as a delegate bound to this asset.
 */
using System;
using UnityEngine;

public abstract class MovementBase : ScriptableObject
{
    public abstract void Move(Transform entity, Vector3 startPos, Vector3 endPos, Quaternion startLookDir,
        Quaternion endLookDir, float progress);

    public abstract void MovementStart(Vector3Int startPos);

    public abstract void MovementEnd(Vector3Int endPos);

    public Action<Transform, Vector3, Vector3, Quaternion, Quaternion, float> GetMoveAction()
    {
        return Move;
    }
}
