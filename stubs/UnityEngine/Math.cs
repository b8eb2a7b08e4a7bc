// Stand-in for the Unity engine: vectors, rotations and random numbers; the rotation math is System.Numerics'.
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 right => new(1, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    /// <summary>
    /// Compares exactly, unlike Unity, whose == counts vectors within a tiny distance of each other
    /// as equal.
    /// </summary>
    public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public float magnitude => new N.Vector3(x, y, z).Length();
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
}

public struct Quaternion
{
    public float x, y, z, w;

    Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }

    N.Quaternion n => new(x, y, z, w);
    public static Quaternion identity => new(N.Quaternion.Identity);
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.n, b.n, t));

    // turns +z to forward, keeping y up
    public static Quaternion LookRotation(Vector3 forward)
    {
        Vector3 f = forward.normalized;
        return new(N.Quaternion.CreateFromYawPitchRoll(System.MathF.Atan2(f.x, f.z), -System.MathF.Asin(f.y), 0));
    }

    // this rotation turned about its own axes by Euler angles in degrees: z first, then x, then y
    internal Quaternion Turned(float x, float y, float z) =>
        new(n * N.Quaternion.CreateFromYawPitchRoll(y * Degree, x * Degree, z * Degree));

    const float Degree = System.MathF.PI / 180;
}

public static class Mathf
{
    public static float PingPong(float t, float length) => length - System.Math.Abs(t % (2 * length) - length);
}

public static class Random
{
    static readonly System.Random random = new();

    /// <summary>
    /// NextSingle stays below 1, so maxInclusive is left out save by rounding, unlike Unity's float
    /// overload, which includes it.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + random.NextSingle() * (maxInclusive - minInclusive);
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}
