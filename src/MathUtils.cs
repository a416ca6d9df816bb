using System;
using UnityEngine;

/// <summary>
/// Angles in radians.
/// </summary>
public class MathUtils
{
    /// <summary>
    /// The smaller angle between two directions, in [0, PI].
    /// </summary>
    public static float GetAngleBetween(float a, float b)
    {
        double d = (a - b) % (2 * Math.PI);
        if (d < 0)
            d += 2 * Math.PI;
        return (float)(d > Math.PI ? 2 * Math.PI - d : d);
    }

    /// <summary>
    /// Rotates v counterclockwise by angle.
    /// </summary>
    public static Vector2 rotate(Vector2 v, float angle)
    {
        float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
        return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
    }
}
