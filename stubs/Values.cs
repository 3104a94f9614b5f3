// Stand-in for the Unity engine: the value types, Mathf and Time that the scripts use.
using System;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color red => new Color(1, 0, 0, 1);
    public static Color green => new Color(0, 1, 0, 1);
    public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
    public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
}

public static class Mathf
{
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    public static float Round(float f) => (float)Math.Round(f);
}

public static class Time
{
    /// <summary>Seconds since the first frame, kept exact by the host.</summary>
    public static float time => (float)Engine.now;
}
