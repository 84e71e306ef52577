using UnityEngine;

/// <summary>
/// Draws an arrow with Gizmos: a line from pos along direction and a two-stroke head.
/// </summary>
public static class DrawArrow
{
    /// <summary>
    /// arrowPosition places the head along the line (1 at its end); headAngle is in degrees.
    /// </summary>
    public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f,
        float arrowPosition = 1f)
    {
        Gizmos.DrawLine(pos, pos + direction);
        if (direction == Vector3.zero)
        {
            return;
        }
        Vector3 headPos = pos + direction * arrowPosition;
        Quaternion look = Quaternion.LookRotation(direction);
        Vector3 right = look * Quaternion.Euler(0f, 180f + arrowHeadAngle, 0f) * Vector3.forward;
        Vector3 left = look * Quaternion.Euler(0f, 180f - arrowHeadAngle, 0f) * Vector3.forward;
        Gizmos.DrawLine(headPos, headPos + right * arrowHeadLength);
        Gizmos.DrawLine(headPos, headPos + left * arrowHeadLength);
    }
}
