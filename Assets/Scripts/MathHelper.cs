using UnityEngine;

/// <summary>
/// Grid directions between two points.
/// </summary>
public static class MathHelper
{
    /// <summary>
    /// The way from "from" to "to" in whole steps: each axis of the difference is rounded to tiles
    /// and gives -1, 0 or 1.
    /// </summary>
    public static Vector3 GetIntDir(Vector3 to, Vector3 from)
    {
        Vector3 diff = to - from;
        return new Vector3(SignOfRounded(diff.x), SignOfRounded(diff.y), SignOfRounded(diff.z));
    }

    /// <summary>
    /// The difference from "from" to "to", each axis clamped to -1..1: an axis or a diagonal once
    /// the caller cuts it to whole numbers.
    /// </summary>
    public static Vector3 GetClampedDir(Vector3 to, Vector3 from)
    {
        Vector3 diff = to - from;
        return new Vector3(Mathf.Clamp(diff.x, -1f, 1f), Mathf.Clamp(diff.y, -1f, 1f), Mathf.Clamp(diff.z, -1f, 1f));
    }

    private static float SignOfRounded(float value)
    {
        int rounded = Mathf.RoundToInt(value);
        if (rounded > 0) return 1f;
        if (rounded < 0) return -1f;
        return 0f;
    }
}
