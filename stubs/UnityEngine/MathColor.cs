// Stand-in for the Unity engine (UnityEngine), not the engine: the Color value type with Unity's blending and HSV maths.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>An RGBA colour with float channels, normally 0..1 (Unity's Color).</summary>
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // Hue, saturation and value, each 0..1 (hue 0 = red, 1/3 = green, 2/3 = blue).
        public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
        {
            float r = rgbColor.r, g = rgbColor.g, b = rgbColor.b;
            if (b > g && b > r)
            {
                HsvFromDominant(4f, b, r, g, out H, out S, out V);
            }
            else if (g > r)
            {
                HsvFromDominant(2f, g, b, r, out H, out S, out V);
            }
            else
            {
                HsvFromDominant(0f, r, g, b, out H, out S, out V);
            }
        }

        // Opaque colour from hue, saturation and value in 0..1.
        public static Color HSVToRGB(float H, float S, float V)
        {
            // Unity clamps each channel to 0..1 unless its hdr flag is set. This stub never
            // clamps, so an S or V above 1 gives channels above 1.
            if (S == 0f)
            {
                return new Color(V, V, V, 1f);
            }
            if (V == 0f)
            {
                return new Color(0f, 0f, 0f, 1f);
            }
            float h6 = H * 6f;
            float sector = MathF.Floor(h6);
            float t = h6 - sector;
            float p = V * (1f - S);
            float q = V * (1f - S * t);
            float u = V * (1f - S * (1f - t));
            switch ((int)sector)
            {
                case 1: return new Color(q, V, p, 1f);
                case 2: return new Color(p, V, u, 1f);
                case 3: return new Color(p, q, V, 1f);
                case 4: return new Color(u, p, V, 1f);
                case 5:
                case -1: return new Color(V, p, q, 1f);
                default: return new Color(V, u, p, 1f);
            }
        }

        public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
        public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        public static Color operator *(Color a, float f) => new Color(a.r * f, a.g * f, a.b * f, a.a * f);
        public static Color operator *(float f, Color a) => new Color(a.r * f, a.g * f, a.b * f, a.a * f);

        // Approximate, like Unity: equal when the squared RGBA distance is below 1e-10.
        public static bool operator ==(Color a, Color b)
        {
            float dr = a.r - b.r, dg = a.g - b.g, db = a.b - b.b, da = a.a - b.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color a, Color b) => !(a == b);

        public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        public override bool Equals(object other) => other is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);

        // offset is 0, 2 or 4 (red, green or blue dominant, in sixths of the hue circle).
        private static void HsvFromDominant(float offset, float dominant, float one, float two, out float H, out float S, out float V)
        {
            V = dominant;
            if (V == 0f)
            {
                H = 0f;
                S = 0f;
                return;
            }
            float diff = V - MathF.Min(one, two);
            if (diff != 0f)
            {
                S = diff / V;
                H = offset + (one - two) / diff;
            }
            else
            {
                S = 0f;
                H = offset + (one - two);
            }
            H /= 6f;
            if (H < 0f)
            {
                H += 1f;
            }
        }
    }
}
