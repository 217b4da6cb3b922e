// Stand-in for the Unity engine: Quaternion (Euler order as Unity: Z, then X, then Y).
using System;

namespace UnityEngine;

[Serializable]
public struct Quaternion : IEquatable<Quaternion>
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        axis = axis.normalized;
        double h = angle * Mathf.Deg2Rad * 0.5, s = Math.Sin(h);
        return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(h));
    }

    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    public Vector3 eulerAngles
    {
        get
        {
            float n = Dot(this, this), X = x, Y = y, Z = z, W = w, k = n > 1E-12f ? 2f / n : 0f;
            return EulerOf(1 - k * (Y * Y + Z * Z), k * (X * Z + W * Y), k * (X * Y + W * Z), 1 - k * (X * X + Z * Z),
                k * (Y * Z - W * X), k * (X * Z - W * Y), 1 - k * (X * X + Y * Y));
        }
    }
    // Euler angles (degrees, 0..360) of the rotation matrix R = Ry * Rx * Rz given by its entries.
    static Vector3 EulerOf(float m00, float m02, float m10, float m11, float m12, float m20, float m22)
    {
        double sx = Math.Clamp(-m12, -1f, 1f), ex = Math.Asin(sx), ey, ez = 0;
        if (Math.Abs(sx) < 0.99999) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
        else ey = Math.Atan2(-m20, m00);
        return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
    }
    static float Wrap(double rad) { float a = (float)(rad * Mathf.Rad2Deg) % 360f; if (a < 0f) a += 360f; return a >= 359.9999f ? 0f : a; }

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 f = forward.normalized;
        // A zero forward gives the identity silently here, while Unity also logs that the look
        // rotation viewing vector is zero.
        if (f == Vector3.zero) return identity;
        Vector3 r = Vector3.Cross(upwards, f);
        if (r.sqrMagnitude < 1E-10f) r = Vector3.Cross(Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f);
        r = r.normalized;
        Vector3 u = Vector3.Cross(f, r); // the matrix's columns are r, u, f
        return Euler(EulerOf(r.x, f.x, r.y, u.y, f.y, r.z, f.z));
    }

    public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
    public static Quaternion Inverse(Quaternion q) { float n = Dot(q, q); if (n < 1E-12f) return identity; return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n); }
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        double d = Dot(a, b), sign = d < 0 ? -1 : 1, wa = 1 - t, wb = t;
        d = Math.Abs(d);
        if (d < 0.9995) { double th = Math.Acos(d), sn = Math.Sin(th); wa = Math.Sin((1 - t) * th) / sn; wb = Math.Sin(t * th) / sn; }
        wb *= sign;
        return new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb)).Unit();
    }
    internal Quaternion Unit()
    {
        float m = (float)Math.Sqrt(Dot(this, this));
        return m < 1E-12f ? identity : new(x / m, y / m, z / m, w / m);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
        float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
        float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
        return new Vector3(
            (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
            (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
            (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
    }

    /// <summary>
    /// No == operator is defined here; Unity's Quaternion == is approximate and treats rotations
    /// whose dot product is very near 1 as equal.
    /// </summary>
    public bool Equals(Quaternion o) => x == o.x && y == o.y && z == o.z && w == o.w;
    public override bool Equals(object o) => o is Quaternion q && Equals(q);
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);
    public override string ToString() => FormattableString.Invariant($"({x:F5}, {y:F5}, {z:F5}, {w:F5})");
}
