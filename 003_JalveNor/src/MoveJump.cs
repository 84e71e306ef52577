using UnityEngine;

[CreateAssetMenu(fileName = "MoveLinear", menuName = "AiMovement/Jump")]
public class MoveJump : MovementBase
{
    /// <summary>
    /// progress runs 0..1, and scale peaks at 1.5 when progress is 0.5 (sin(pi/2) * 0.5 = 0.5 added
    /// to 1).
    /// </summary>
    public override void Move(Transform entity, Vector3 startPos, Vector3 endPos, Quaternion startLookDir,
        Quaternion endLookDir, float progress)
    {
        float height = (Mathf.Sin(progress * Mathf.PI)) * 0.5f;
        // This lerps from the current position rather than startPos, so the approach eases in and
        // reaches endPos only when progress is 1.
        entity.position = Vector3.Lerp(entity.transform.position, endPos, progress);
        // At progress 0 and 1 the height is 0, so the scale returns to one at both ends.
        entity.transform.localScale = Vector3.one + Vector3.one * height;

    }

    public override void MovementEnd(Vector3Int endPos)
    {
    }

    public override void MovementStart(Vector3Int startPos)
    {
    }
}
