using System.Collections.Generic;
using JalveNor.Lorvatix.Map;
using UnityEngine;

/// <summary>
/// Shortest way over the tile map for an enemy on foot.
/// </summary>
public static class AStarPathfinding
{
    private static readonly List<Vector3Int> defaultDirs = new List<Vector3Int>
    {
        Vector3Int.forward, Vector3Int.right, Vector3Int.back, Vector3Int.left
    };

    /// <summary>
    /// The tiles from start to target, without the start: path[0] is the first step. Each step is
    /// one of allowedDirs (the four ground directions when none are given) onto a tile an enemy on
    /// foot can stand on; the target itself is entered even when someone stands there (the player).
    /// The search stays within searchRadius of the start along each axis. With pathWithoutTarget
    /// the path ends on the tile before the target. Null when there is no path; empty when start is
    /// the target.
    /// </summary>
    public static Vector3Int[] FindPath(Vector3Int start, Vector3Int target, Vector3Int searchRadius, MapManager map,
        bool pathWithoutTarget, List<Vector3Int> allowedDirs)
    {
        if (map == null || map.IsOutside(target))
        {
            return null;
        }
        if (start == target)
        {
            return new Vector3Int[0];
        }

        List<Vector3Int> dirs = new List<Vector3Int>();
        if (allowedDirs != null)
        {
            foreach (Vector3Int dir in allowedDirs)
            {
                if (dir != Vector3Int.zero && !dirs.Contains(dir)) dirs.Add(dir);
            }
        }
        if (dirs.Count == 0)
        {
            dirs.AddRange(defaultDirs);
        }

        // A step covers at most this many tiles along an axis, which keeps the estimate below the
        // real cost (knight-like steps included).
        int longestStep = 1;
        foreach (Vector3Int dir in dirs)
        {
            longestStep = Mathf.Max(longestStep, Mathf.Max(Mathf.Abs(dir.x), Mathf.Max(Mathf.Abs(dir.y), Mathf.Abs(dir.z))));
        }

        List<PathNode> open = new List<PathNode>();
        Dictionary<Vector3Int, int> bestSteps = new Dictionary<Vector3Int, int>();
        HashSet<Vector3Int> closed = new HashSet<Vector3Int>();
        int order = 0;

        open.Add(new PathNode(start, null, 0, Estimate(start, target, longestStep), order++));
        bestSteps[start] = 0;

        while (open.Count > 0)
        {
            PathNode current = TakeBest(open);
            if (!closed.Add(current.position))
            {
                continue;
            }

            foreach (Vector3Int dir in dirs)
            {
                Vector3Int next = current.position + dir;
                if (next == target)
                {
                    return BuildPath(new PathNode(next, current, current.stepsFromStart + 1, 0f, order++), pathWithoutTarget);
                }
                if (closed.Contains(next) || !InsideRadius(next, start, searchRadius) || !map.IsWalkableForWalkingEnemy(next))
                {
                    continue;
                }
                int steps = current.stepsFromStart + 1;
                int known;
                if (bestSteps.TryGetValue(next, out known) && known <= steps)
                {
                    continue;
                }
                bestSteps[next] = steps;
                open.Add(new PathNode(next, current, steps, Estimate(next, target, longestStep), order++));
            }
        }
        return null;
    }

    private static PathNode TakeBest(List<PathNode> open)
    {
        int bestIndex = 0;
        for (int i = 1; i < open.Count; i++)
        {
            PathNode node = open[i];
            PathNode best = open[bestIndex];
            if (node.estimatedTotal < best.estimatedTotal
                || (node.estimatedTotal == best.estimatedTotal && node.order < best.order))
            {
                bestIndex = i;
            }
        }
        PathNode taken = open[bestIndex];
        open.RemoveAt(bestIndex);
        return taken;
    }

    private static float Estimate(Vector3Int from, Vector3Int to, int longestStep)
    {
        Vector3Int d = to - from;
        int chebyshev = Mathf.Max(Mathf.Abs(d.x), Mathf.Max(Mathf.Abs(d.y), Mathf.Abs(d.z)));
        return (float)chebyshev / longestStep;
    }

    private static bool InsideRadius(Vector3Int pos, Vector3Int start, Vector3Int radius)
    {
        Vector3Int d = pos - start;
        return Mathf.Abs(d.x) <= Mathf.Abs(radius.x)
            && Mathf.Abs(d.y) <= Mathf.Abs(radius.y)
            && Mathf.Abs(d.z) <= Mathf.Abs(radius.z);
    }

    private static Vector3Int[] BuildPath(PathNode end, bool pathWithoutTarget)
    {
        List<Vector3Int> path = new List<Vector3Int>();
        for (PathNode node = end; node.parent != null; node = node.parent)
        {
            path.Add(node.position);
        }
        path.Reverse();
        if (pathWithoutTarget && path.Count > 0)
        {
            path.RemoveAt(path.Count - 1);
        }
        return path.ToArray();
    }
}
