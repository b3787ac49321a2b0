// Stand-in for the Unity engine (UnityEngine), not the engine: Quaternion rotations with Unity's conventions (Euler order Z, X, Y; degrees).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A rotation (Unity's Quaternion). A zero quaternion (e.g. <c>new Quaternion(0, 0, 0, 0)</c>
    /// or <c>default</c>) is treated as identity wherever it is used, so nothing turns into NaN.
    /// </summary>
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Rotates z degrees around Z, then x around X, then y around Y (Unity's order).
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxisUnit(y, 0f, 1f, 0f) * AngleAxisUnit(x, 1f, 0f, 0f) * AngleAxisUnit(z, 0f, 0f, 1f);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        // Degrees, each in 0..360.
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = Safe(this);
                float m12 = 2f * (q.y * q.z - q.w * q.x);
                float m10 = 2f * (q.x * q.y + q.w * q.z);
                float m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
                float cx = MathF.Sqrt(m10 * m10 + m11 * m11);
                float ex = MathF.Atan2(-m12, cx);
                float ey;
                float ez;
                if (cx > 1e-4f)
                {
                    float m02 = 2f * (q.x * q.z + q.w * q.y);
                    float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
                    ey = MathF.Atan2(m02, m22);
                    ez = MathF.Atan2(m10, m11);
                }
                else
                {
                    // Gimbal lock: put all the turn about the vertical into Y.
                    float m20 = 2f * (q.x * q.z - q.w * q.y);
                    float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
                    ey = MathF.Atan2(-m20, m00);
                    ez = 0f;
                }
                return new Vector3(Wrap360(ex * Mathf.Rad2Deg), Wrap360(ey * Mathf.Rad2Deg), Wrap360(ez * Mathf.Rad2Deg));
            }
            set
            {
                this = Euler(value);
            }
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f)
            {
                return identity;
            }
            return AngleAxisUnit(angle, n.x, n.y, n.z);
        }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        // Turns +Z to forward and +Y as close to up as it can; identity for a zero forward.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            // In this stub, a zero forward gives identity silently. Unity also returns identity
            // but logs that the look rotation viewing vector is zero.
            if (f.sqrMagnitude == 0f)
            {
                return identity;
            }
            Vector3 r = Vector3.Cross(upwards, f).normalized;
            if (r.sqrMagnitude == 0f)
            {
                return FromForward(f);
            }
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0f)
            {
                return Safe(to);
            }
            return SlerpUnclamped(from, to, Mathf.Min(1f, maxDegreesDelta / angle));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));

        // Degrees between two rotations, 0..180.
        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = MathF.Min(MathF.Abs(Dot(Safe(a), Safe(b))), 1f);
            return dot > 1f - 1e-6f ? 0f : MathF.Acos(dot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            Quaternion q = Safe(rotation);
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            // Both sides are normalized first, so the product stays a unit rotation. Unity
            // multiplies the raw components, so a non-unit or zero input gives a non-unit or zero
            // product.
            Quaternion a = Safe(lhs);
            Quaternion b = Safe(rhs);
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            // The rotation is normalized before use, so a scaled quaternion turns the point
            // exactly as its unit form would. Unity applies this formula to the raw components,
            // which distorts the point when the quaternion is not unit length.
            Quaternion q = Safe(rotation);
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }

        // Like Unity: the same rotation when the dot product is within 1e-6 of 1.
        public static bool operator ==(Quaternion a, Quaternion b) => Dot(Safe(a), Safe(b)) > 1f - 1e-6f;
        /// <summary>
        /// Equality normalizes both sides first, so two zero quaternions, such as two defaults,
        /// compare equal here. In Unity their dot product is 0, so they compare unequal.
        /// </summary>
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public bool Equals(Quaternion other) =>
            x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        public override bool Equals(object other) => other is Quaternion q && Equals(q);
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);

        private static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        // Unit length; identity for a zero (or tiny) quaternion.
        private static Quaternion Safe(Quaternion q)
        {
            float sq = Dot(q, q);
            if (sq < 1e-12f)
            {
                return identity;
            }
            if (MathF.Abs(sq - 1f) < 1e-6f)
            {
                return q;
            }
            float inv = 1f / MathF.Sqrt(sq);
            return new Quaternion(q.x * inv, q.y * inv, q.z * inv, q.w * inv);
        }

        private static Quaternion AngleAxisUnit(float degrees, float ax, float ay, float az)
        {
            float half = degrees * Mathf.Deg2Rad * 0.5f;
            float s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        // Shortest path; normalized result.
        private static Quaternion SlerpUnclamped(Quaternion from, Quaternion to, float t)
        {
            Quaternion a = Safe(from);
            Quaternion b = Safe(to);
            float dot = Dot(a, b);
            if (dot < 0f)
            {
                dot = -dot;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            float wa;
            float wb;
            if (dot > 0.9995f)
            {
                wa = 1f - t;
                wb = t;
            }
            else
            {
                float theta = MathF.Acos(dot);
                float sin = MathF.Sin(theta);
                wa = MathF.Sin((1f - t) * theta) / sin;
                wb = MathF.Sin(t * theta) / sin;
            }
            return Safe(new Quaternion(
                a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
        }

        // Shortest turn from +Z to f (used when forward is parallel to up).
        private static Quaternion FromForward(Vector3 f)
        {
            Vector3 axis = Vector3.Cross(Vector3.forward, f);
            if (axis.sqrMagnitude < 1e-12f)
            {
                return f.z > 0f ? identity : AngleAxisUnit(180f, 0f, 1f, 0f);
            }
            return AngleAxis(Vector3.Angle(Vector3.forward, f), axis);
        }

        // Rotation whose columns are the orthonormal axes right, up, forward.
        private static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
        {
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f)
            {
                float s = MathF.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Safe(q);
        }

        private static float Wrap360(float degrees)
        {
            float a = degrees % 360f;
            if (a < 0f)
            {
                a += 360f;
            }
            return a >= 360f ? 0f : a + 0f; // + 0f turns -0 into 0
        }
    }
}
