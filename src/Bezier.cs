using UnityEngine;

/// <summary>
/// Cubic Bezier curve from p0 to p3, pulled by p1 and p2.
/// </summary>
public class Bezier
{
    Vector2 p0;
    Vector2 p1;
    Vector2 p2;
    Vector2 p3;

    public Bezier(Vector2 start, Vector2 a, Vector2 b, Vector2 end)
    {
        p0 = start;
        p1 = a;
        p2 = b;
        p3 = end;
    }

    /// <summary>The point at t, 0 at the start and 1 at the end.</summary>
    public Vector3 GetPointAtTime(float t)
    {
        float u = 1 - t;
        return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
    }
}
