// Stand-in for the Unity engine: Bounds (axis-aligned box) and LayerMask.
using System;

namespace UnityEngine;

[Serializable]
public struct Bounds
{
    Vector3 m_Center, m_Extents;
    public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

    public Vector3 center { get => m_Center; set => m_Center = value; }
    public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
    public Vector3 extents { get => m_Extents; set => m_Extents = value; }
    public Vector3 min => m_Center - m_Extents;
    public Vector3 max => m_Center + m_Extents;

    public bool Contains(Vector3 p)
    {
        Vector3 lo = min, hi = max;
        return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
    }
    public bool Intersects(Bounds o)
    {
        Vector3 a0 = min, a1 = max, b0 = o.min, b1 = o.max;
        return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
    }
    public void Encapsulate(Vector3 p)
    {
        Vector3 lo = min, hi = max;
        lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
        hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
        m_Center = (lo + hi) * 0.5f; m_Extents = (hi - lo) * 0.5f;
    }
    public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
    internal Vector3 ClosestPoint(Vector3 p)
    {
        Vector3 lo = min, hi = max;
        return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
    }
    public override string ToString() => $"Center: {m_Center}, Extents: {m_Extents}";
}

[Serializable]
public struct LayerMask
{
    [SerializeField] int m_Mask;
    public int value { get => m_Mask; set => m_Mask = value; }
    public static implicit operator int(LayerMask m) => m.m_Mask;
    public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };

    static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
    public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
    public static int GetMask(params string[] layerNames)
    {
        int m = 0;
        foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
        return m;
    }
}
