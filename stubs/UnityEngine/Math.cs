// Stand-in for the Unity engine: vectors, rotations, colours and random numbers.
using System;
using System.Text.Json.Serialization;
using Numerics = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0, 1, 0);
    [JsonIgnore] public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    [JsonIgnore] public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : default;

    public float this[int axis]
    {
        // Any axis other than 0 or 1 gives z here; Unity throws for an index outside 0 to 2.
        get => axis == 0 ? x : axis == 1 ? y : z;
        set { if (axis == 0) x = value; else if (axis == 1) y = value; else z = value; }
    }

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion
{
    private Numerics.Quaternion value;

    private Quaternion(Numerics.Quaternion value) => this.value = value;

    public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

    // Unity's order: about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => new Quaternion(Axis(Numerics.Vector3.UnitY, y) * Axis(Numerics.Vector3.UnitX, x) * Axis(Numerics.Vector3.UnitZ, z));
    private static Numerics.Quaternion Axis(Numerics.Vector3 axis, float degrees) => Numerics.Quaternion.CreateFromAxisAngle(axis, degrees * MathF.PI / 180);

    public static Quaternion LookRotation(Vector3 forward)
    {
        forward = forward.normalized;
        return Euler(-MathF.Asin(forward.y) * 180 / MathF.PI, MathF.Atan2(forward.x, forward.z) * 180 / MathF.PI, 0);
    }

    internal static Quaternion Inverse(Quaternion q) => new Quaternion(Numerics.Quaternion.Inverse(q.value));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = Numerics.Vector3.Transform(new Numerics.Vector3(v.x, v.y, v.z), q.value);
        return new Vector3(r.X, r.Y, r.Z);
    }

    // From the rotation matrix; nothing in the game turns about z, so z is 0.
    public Vector3 eulerAngles
    {
        get
        {
            var (x, y, z, w) = (value.X, value.Y, value.Z, value.W);
            double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
            double yaw = Math.Abs(m12) > 0.9999 ? Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)) : Math.Atan2(m02, m22);
            return new Vector3(Degrees(Math.Atan2(-m12, Math.Sqrt(m02 * m02 + m22 * m22))), Degrees(yaw), 0);
        }
    }

    /// <summary>
    /// Angles are rounded to three decimals here; Unity returns unrounded angles.
    /// </summary>
    private static float Degrees(double radians) => (float)((Math.Round(radians * 180 / Math.PI, 3) + 360) % 360);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static int Min(int a, int b) => Math.Min(a, b);
    public static float Max(float a, float b) => Math.Max(a, b);
    public static int RoundToInt(float f) => (int)Math.Round(f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Random
{
    private static readonly System.Random generator = new System.Random();
    /// <summary>
    /// The result never reaches max here, while Unity's float Range can return max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
}
