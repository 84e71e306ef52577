/*
 * Movement asset that moves an entity in a straight line and turns it from the start to the end
 * rotation in step. Progress 0 gives the start, 1 the end, and 0.5 the midpoint.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MoveLinear", menuName = "AiMovement/Linear")]
public class MoveLinear : MovementBase
{

    public override void Move(Transform entity, Vector3 startPos, Vector3 endPos, Quaternion startLookDir,
        Quaternion endLookDir, float progress)
    {
        entity.position = Vector3.Lerp(startPos, endPos, progress);
        entity.rotation = Quaternion.Lerp(startLookDir, endLookDir, progress);
    }

    public override void MovementEnd(Vector3Int endPos)
    {
    }

    public override void MovementStart(Vector3Int startPos)
    {
    }
}
