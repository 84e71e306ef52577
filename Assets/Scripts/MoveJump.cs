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
        // Lerps from startPos, so the position follows progress evenly, halfway at the top of the hop.
        entity.position = Vector3.Lerp(startPos, endPos, progress);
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
