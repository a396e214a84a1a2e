using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Points of the aim paths that ArrowManager lays its pieces along: an arc from a start to an end
/// point rising to a height at the middle, or a Bezier curve over control points; each sampled at
/// count points from the first to the last.
/// </summary>
public static class ParabolaCreate
{
    public static List<Vector3> DrawPathHelper(Vector3 start, Vector3 end, float height, int count)
    {
        List<Vector3> path = new List<Vector3>();
        for (int i = 0; i < count; ++i)
        {
            float t = count > 1 ? (float)i / (count - 1) : 1f;
            // 4t(1-t) is 1 at the middle, so the arc is height above the straight line there.
            path.Add(Vector3.Lerp(start, end, t) + Vector3.up * (4 * height * t * (1 - t)));
        }
        return path;
    }

    public static List<Vector3> DrawPathHelper(Vector3[] points, int count)
    {
        List<Vector3> path = new List<Vector3>();
        for (int i = 0; i < count; ++i)
        {
            float t = count > 1 ? (float)i / (count - 1) : 1f;
            path.Add(BezierPoint(points, t));
        }
        return path;
    }

    /// <summary>
    /// The direction of the path at point index: toward the next point, or from the one before for
    /// the last point.
    /// </summary>
    public static Vector3 GetForward(List<Vector3> path, int index)
    {
        if (path.Count < 2)
        {
            return Vector3.forward;
        }
        if (index >= path.Count - 1)
        {
            return (path[path.Count - 1] - path[path.Count - 2]).normalized;
        }
        return (path[index + 1] - path[index]).normalized;
    }

    private static Vector3 BezierPoint(Vector3[] points, float t)
    {
        Vector3[] p = (Vector3[])points.Clone();
        for (int n = p.Length - 1; n > 0; --n)
        {
            for (int i = 0; i < n; ++i)
            {
                p[i] = Vector3.Lerp(p[i], p[i + 1], t);
            }
        }
        return p[0];
    }
}
