// Stand-in for the Unity engine (UnityEngine), not the engine: Mathf, Random, Bounds and Rect with Unity's behaviour.
using System;

namespace UnityEngine
{
    /// <summary>Float maths helpers (Unity's Mathf); Lerp and InverseLerp clamp like Unity.</summary>
    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;

        // 0 for no values, like Unity.
        public static float Max(params float[] values)
        {
            if (values.Length == 0)
            {
                return 0f;
            }
            float m = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                m = Max(m, values[i]);
            }
            return m;
        }

        public static float Abs(float f) => MathF.Abs(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        // Where value lies between a and b, clamped to 0..1; 0 when a == b.
        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;
    }

    /// <summary>Unity's static Random, backed by one System.Random; InitState reseeds it.</summary>
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        // 0..1, both ends included.
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // Upper bound excluded; min when max <= min.
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = 2f * (float)rng.NextDouble() - 1f;
                float phi = 2f * MathF.PI * (float)rng.NextDouble();
                float r = MathF.Sqrt(MathF.Max(0f, 1f - z * z));
                return new Vector3(r * MathF.Cos(phi), r * MathF.Sin(phi), z);
            }
        }

        // Uniform over the volume of the unit ball.
        public static Vector3 insideUnitSphere => onUnitSphere * MathF.Cbrt((float)rng.NextDouble());
    }

    /// <summary>An axis-aligned box (Unity's Bounds), stored as centre and half-size.</summary>
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }

        public Vector3 size
        {
            get => extents * 2f;
            set => extents = value * 0.5f;
        }
    }

    /// <summary>A 2D rectangle from a corner position and a size (Unity's Rect).</summary>
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }
}
