// Stand-in for the Unity engine: colliders and plain physics queries (spheres as spheres, other shapes as world boxes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public abstract class Collider : Component
{
    [field: SerializeField] public bool enabled { get; set; } = true;
    [field: SerializeField] public bool isTrigger { get; set; }
    public Rigidbody attachedRigidbody => m_GameObject.GetComponentInParent<Rigidbody>();
    public abstract Bounds bounds { get; }
    internal virtual bool IsSphere(out Vector3 center, out float radius) { center = default; radius = 0; return false; }
    public virtual Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
    internal Bounds Box(Vector3 center, Vector3 size) => new(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale)));
    internal static Vector3 Abs(Vector3 v) => new(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
}

public class BoxCollider : Collider
{
    [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
    public override Bounds bounds => Box(Vector3.zero, size);
}

public class SphereCollider : Collider
{
    [field: SerializeField] public float radius { get; set; } = 0.5f;
    internal override bool IsSphere(out Vector3 c, out float r)
    {
        var s = Abs(transform.lossyScale);
        c = transform.TransformPoint(Vector3.zero); r = radius * Math.Max(s.x, Math.Max(s.y, s.z)); return true;
    }
    public override Bounds bounds { get { IsSphere(out var c, out var r); return new Bounds(c, Vector3.one * (2 * r)); } }
    public override Vector3 ClosestPoint(Vector3 p)
    {
        IsSphere(out var c, out var r);
        return (p - c).magnitude <= r ? p : c + (p - c).normalized * r;
    }
}

public class CapsuleCollider : Collider
{
    [field: SerializeField] public Vector3 center { get; set; }
    [field: SerializeField] public float height { get; set; } = 2f;
    // Upright, radius 0.5.
    public override Bounds bounds => Box(center, new Vector3(1f, Math.Max(height, 1f), 1f));
}

public struct RaycastHit
{
    public Collider collider { get; internal set; }
    public Vector3 point { get; internal set; }
    public float distance { get; internal set; }
}

public struct ContactPoint
{
    public Vector3 point { get; internal set; }
}

public class Collision
{
    public Collider collider { get; internal set; }
    public ContactPoint[] contacts { get; internal set; }
}

public static class Physics
{
    public const int DefaultRaycastLayers = ~(1 << 2);
    /// <summary>
    /// Gravity is fixed here, while Unity's Physics.gravity can also be set.
    /// </summary>
    public static Vector3 gravity => new(0f, -9.81f, 0f);
    internal static readonly HashSet<(Collider, Collider)> s_Contacts = new();

    internal static IEnumerable<Collider> Colliders(int layerMask) =>
        Engine.InScene<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

    // All hits, nearest first (colliders the ray starts inside are not hit, as in Unity).
    public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
        // Unity returns RaycastAll hits in no set order; this stub sorts them by distance.
        var dir = direction.normalized;
        var hits = new List<RaycastHit>();
        if (dir == Vector3.zero) return hits.ToArray();
        foreach (var c in Colliders(layerMask))
        {
            bool hit; float t;
            if (c.IsSphere(out var sc, out var r)) hit = RaySphere(origin, dir, sc, r, out t);
            else hit = RayBox(origin, dir, c.bounds, out t);
            if (hit && t <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t, point = origin + dir * t });
        }
        return hits.OrderBy(h => h.distance).ToArray();
    }

    // Sweeps an axis-aligned box (orientation is ignored) and reports the first collider it meets.
    public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation = default,
        float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
        hitInfo = default;
        var dir = direction.normalized; bool any = false;
        if (dir == Vector3.zero) return false;
        foreach (var c in Colliders(layerMask))
        {
            var b = c.bounds; b.extents += Collider.Abs(halfExtents);
            if (RayBox(center, dir, b, out float t) && t <= maxDistance && (!any || t < hitInfo.distance))
            {
                any = true;
                hitInfo = new RaycastHit { collider = c, distance = t, point = c.ClosestPoint(center + dir * t) };
            }
        }
        return any;
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0) =>
        Colliders(layerMask).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

    static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
    {
        t = 0;
        Vector3 m = o - c;
        float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
        if (cc <= 0f) return false;
        float disc = b * b - cc;
        if (b > 0f || disc < 0f) return false;
        t = -b - (float)Math.Sqrt(disc);
        return true;
    }

    static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t)
    {
        t = 0;
        if (b.Contains(o)) return false;
        float tmax = float.MaxValue; bool entered = false;
        for (int i = 0; i < 3; i++)
        {
            float oi = At(o, i), di = At(d, i), lo = At(b.min, i), hi = At(b.max, i);
            if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
            float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
            if (t1 > t2) (t1, t2) = (t2, t1);
            if (t1 > t) { t = t1; entered = true; }
            tmax = Math.Min(tmax, t2);
            if (t > tmax) return false;
        }
        return entered;
    }

    internal static bool Overlap(Collider a, Collider b)
    {
        bool sa = a.IsSphere(out var ca, out var ra), sb = b.IsSphere(out var cb, out var rb);
        if (sa && sb) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
        if (sa) return (b.ClosestPoint(ca) - ca).sqrMagnitude <= ra * ra;
        if (sb) return (a.ClosestPoint(cb) - cb).sqrMagnitude <= rb * rb;
        return a.bounds.Intersects(b.bounds);
    }

    // One fixed step: move the bodies, then send OnCollisionEnter / OnTriggerEnter for new overlaps.
    internal static void Step(float dt)
    {
        // Contacts never push bodies apart or stop them, and no Stay or Exit messages are ever
        // sent, while Unity resolves collisions and also sends OnCollisionStay, OnCollisionExit,
        // OnTriggerStay and OnTriggerExit.
        var bodies = Engine.InScene<Rigidbody>().ToArray();
        foreach (var rb in bodies) rb.Step(dt);
        var colliders = Colliders(~0).ToArray();
        var now = new HashSet<(Collider, Collider)>();
        foreach (var rb in bodies)
        {
            var mine = colliders.Where(c => c.attachedRigidbody == rb).ToArray();
            foreach (var a in mine)
                foreach (var b in colliders)
                {
                    if (b.transform.IsChildOf(rb.transform) || b.attachedRigidbody == rb) continue;
                    var key = a.m_Id < b.m_Id ? (a, b) : (b, a);
                    if (now.Contains(key) || !Overlap(a, b)) continue;
                    now.Add(key);
                    if (s_Contacts.Contains(key)) continue;
                    if (a.isTrigger || b.isTrigger) { Notify(a, "OnTriggerEnter", b); Notify(b, "OnTriggerEnter", a); }
                    else if (!rb.isKinematic || (b.attachedRigidbody != null && !b.attachedRigidbody.isKinematic))
                    {
                        Notify(a, "OnCollisionEnter", Hit(b, a)); Notify(b, "OnCollisionEnter", Hit(a, b));
                    }
                }
        }
        s_Contacts.Clear();
        s_Contacts.UnionWith(now);
    }

    static Collision Hit(Collider other, Collider self) =>
        new Collision { collider = other, contacts = new[] { new ContactPoint { point = other.ClosestPoint(self.bounds.center) } } };

    // Sends a physics message to the collider's object and, if elsewhere, to its rigidbody's object.
    static void Notify(Collider c, string message, object arg)
    {
        if (!Object.Alive(c)) return;
        var targets = new List<GameObject> { c.gameObject };
        var rb = c.attachedRigidbody;
        if (rb != null && rb.gameObject != c.gameObject) targets.Add(rb.gameObject);
        foreach (var go in targets)
            foreach (var comp in go.m_Components.ToArray())
                if (comp is MonoBehaviour && comp.m_Awoken && !comp.m_Destroyed) Messages.Send(comp, message, arg);
    }
}
