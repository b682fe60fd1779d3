// Stand-in for Unity's value types (Vector3, Quaternion, Color), Mathf and Time: only the members
// the game's scripts and the example use. Rotations follow Unity's order: z, then x, then y.
using System;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 down => new Vector3(0, -1, 0);

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    /// <summary>
    /// Any index other than 0 or 1 gives z here, unlike Unity's public indexer, which throws for an
    /// index outside 0 to 2.
    /// </summary>
    internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 toTarget = target - current;
        float distance = toTarget.magnitude;
        return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
    }

    internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));

    private static Quaternion AngleAxis(float degrees, Vector3 axis)
    {
        double half = degrees * Math.PI / 360;
        Vector3 v = axis * (float)Math.Sin(half);
        return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var axis = new Vector3(q.x, q.y, q.z);
        Vector3 t = Vector3.Cross(axis, v) * 2;
        return v + t * q.w + Vector3.Cross(axis, t);
    }

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    private static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
    {
        float dot = Dot(from, to);
        if (dot < 0)
        {
            to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
            dot = -dot;
        }
        double angle = 2 * Math.Acos(Math.Min(dot, 1)) * 180 / Math.PI;
        if (angle <= maxDegreesDelta)
        {
            return to;
        }
        // Spherical step of maxDegreesDelta along the arc.
        double half = Math.Acos(dot), t = maxDegreesDelta / angle;
        float a = (float)(Math.Sin((1 - t) * half) / Math.Sin(half)), b = (float)(Math.Sin(t * half) / Math.Sin(half));
        return new Quaternion(from.x * a + to.x * b, from.y * a + to.y * b, from.z * a + to.z * b, from.w * a + to.w * b);
    }

    public Vector3 eulerAngles
    {
        get
        {
            float m12 = 2 * (y * z - w * x);
            double ex = Math.Asin(Math.Clamp(-m12, -1, 1)), ey, ez;
            if (Math.Abs(m12) < 0.9999f)
            {
                ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
            }
            else
            {
                ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                ez = 0;
            }
            return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
        }
    }

    private static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color black => new Color(0, 0, 0, 1);
    public static Color white => new Color(1, 1, 1, 1);
}

public static class Mathf
{
    public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
}

/// <summary>
/// deltaTime never changes here, unlike Unity, where outside FixedUpdate it is the measured length
/// of the last frame.
/// </summary>
public static class Time
{
    /// <summary>Every frame lasts 0.02 s.</summary>
    public static float deltaTime => Engine.FrameSeconds;
}
