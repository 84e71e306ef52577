using UnityEngine;

/// <summary>
/// Snaps free vectors onto the tile grid.
/// </summary>
public static class VectorHelper
{
    /// <summary>
    /// The nearest of the four ground directions (x or z, height ignored); zero for a vector with
    /// no ground part. On a tie x wins.
    /// </summary>
    public static Vector3Int GetCardinalDirection(Vector3 dir)
    {
        float absX = Mathf.Abs(dir.x);
        float absZ = Mathf.Abs(dir.z);
        if (absX == 0f && absZ == 0f)
        {
            return Vector3Int.zero;
        }
        if (absX >= absZ)
        {
            return dir.x > 0 ? Vector3Int.right : Vector3Int.left;
        }
        return dir.z > 0 ? Vector3Int.forward : Vector3Int.back;
    }

    /// <summary>
    /// The ground direction the vector points to, turned to the nearest multiple of 90 degrees:
    /// the nearest of the four ground directions.
    /// </summary>
    public static Vector3Int Get90DegreeDirection(Vector3 dir)
    {
        return GetCardinalDirection(dir);
    }

    /// <summary>
    /// A unit step along the strongest of the three axes; zero for zero. On a tie x wins, then z.
    /// </summary>
    public static Vector3Int GetOneDir3(Vector3 dir)
    {
        float absX = Mathf.Abs(dir.x);
        float absY = Mathf.Abs(dir.y);
        float absZ = Mathf.Abs(dir.z);
        if (absX == 0f && absY == 0f && absZ == 0f)
        {
            return Vector3Int.zero;
        }
        if (absX >= absZ && absX >= absY)
        {
            return dir.x > 0 ? Vector3Int.right : Vector3Int.left;
        }
        if (absZ >= absY)
        {
            return dir.z > 0 ? Vector3Int.forward : Vector3Int.back;
        }
        return dir.y > 0 ? Vector3Int.up : Vector3Int.down;
    }

    /// <summary>
    /// The facing index of a direction for the animator's FaceDir:
    /// 0 forward (+z), 1 right (+x), 2 back (-z), 3 left (-x). Zero and up/down face forward.
    /// </summary>
    public static int VectorToDir(Vector3 dir)
    {
        Vector3Int cardinal = GetCardinalDirection(dir);
        if (cardinal == Vector3Int.right) return 1;
        if (cardinal == Vector3Int.back) return 2;
        if (cardinal == Vector3Int.left) return 3;
        return 0;
    }

    /// <summary>
    /// The tile of a world position (rounded).
    /// </summary>
    public static Vector3Int ToVector3Int(this Vector3 vector)
    {
        return Vector3Int.RoundToInt(vector);
    }
}
