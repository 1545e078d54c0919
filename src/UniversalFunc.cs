using System;
using UnityEngine;

public static class UniversalFunc
{
    public static long Max(long a, long b)
    {
        return Math.Max(a, b);
    }

    public static long Min(long a, long b)
    {
        return Math.Min(a, b);
    }

    public static long FloorToLong(float value)
    {
        return (long)Math.Floor(value);
    }

    /// <summary>
    /// True when value lies between a and b, ends included, in either order: 5 is between 4 and 5
    /// and between 5 and 4.
    /// </summary>
    public static bool isBetween(int value, int a, int b)
    {
        return value >= Math.Min(a, b) && value <= Math.Max(a, b);
    }

    public static bool isExist(string value, string[] list)
    {
        return Array.IndexOf(list, value) >= 0;
    }

    /// <summary>
    /// The sign of value as 1 or -1; 0 counts as positive.
    /// </summary>
    public static float laydau(float value)
    {
        return value < 0 ? -1 : 1;
    }

    /// <summary>
    /// The direction of vector in degrees, counter-clockwise from the positive x axis.
    /// </summary>
    public static float vector2ToAngle(Vector2 vector)
    {
        return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
    }
}
