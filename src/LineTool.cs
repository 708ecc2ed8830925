using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Geometry for drawn lines: colliders along a LineRenderer, circle outlines and angles.
/// </summary>
public static class LineTool
{
    /// <summary>
    /// Makes one child "cc2d" of parent per segment of the line, every step points, plus the
    /// closing segment when loop: a BoxCollider2D as long as the segment and width thick, placed
    /// at its middle and turned along it. The line's points are taken in parent's space.
    /// </summary>
    public static List<Collider2D> TrajectoryCreateCollider(LineRenderer line, Transform parent, float width, int step, bool loop)
    {
        List<Collider2D> lis = new List<Collider2D>();
        int last = 0;
        for (int a = step; a < line.positionCount; a += step)
        {
            lis.Add(SegmentCollider(line.GetPosition(last), line.GetPosition(a), parent, width));
            last = a;
        }
        if (loop)
        {
            lis.Add(SegmentCollider(line.GetPosition(last), line.GetPosition(0), parent, width));
        }
        return lis;
    }

    static Collider2D SegmentCollider(Vector2 from, Vector2 to, Transform parent, float width)
    {
        GameObject obj = new GameObject("cc2d");
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = (from + to) * 0.5f;
        Vector2 dir = to - from;
        obj.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(dir.magnitude, width);
        return box;
    }

    /// <summary>count points evenly spaced on a circle of radius around the origin.</summary>
    public static Vector2[] GetDrawCircleCollider(float radius, int count)
    {
        Vector2[] points = new Vector2[count];
        for (int a = 0; a < count; a++)
        {
            float rad = a * 2 * Mathf.PI / count;
            points[a] = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * radius;
        }
        return points;
    }

    /// <summary>
    /// Signed turn in degrees, -180 to 180, at center on the way from, center, to: from the
    /// direction (center - from) to (to - center); counter-clockwise is positive.
    /// </summary>
    public static float GetAngle(Vector2 from, Vector2 center, Vector2 to)
    {
        return Vector2.SignedAngle(center - from, to - center);
    }
}
