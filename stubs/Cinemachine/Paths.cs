// Stand-in for Cinemachine: paths of waypoints (positions interpolated linearly; path unit k = waypoint k).
using System;
using UnityEngine;

namespace Cinemachine;

public abstract class CinemachinePathBase : MonoBehaviour
{
    public enum PositionUnits { PathUnits, Distance, Normalized }

    internal abstract int Count { get; }
    internal abstract Vector3 Local(int i);

    float MaxPos => Math.Max(0, Count - 1);
    Vector3 World(int i) => transform.TransformPoint(Local(i));

    public virtual Vector3 EvaluatePosition(float pos)
    {
        if (Count == 0) return transform.position;
        // The position is always clamped to the ends; Cinemachine paths can also loop and wrap it
        // around, which these paths cannot.
        pos = Mathf.Clamp(pos, 0f, MaxPos);
        int i = Math.Min((int)Math.Floor(pos), Count - 1);
        if (i >= Count - 1) return World(Count - 1);
        return Vector3.Lerp(World(i), World(i + 1), pos - i);
    }
    public Vector3 EvaluatePositionAtUnit(float pos, PositionUnits units) => EvaluatePosition(ToNativePathUnits(pos, units));

    public float PathLength
    {
        get { float d = 0; for (int i = 0; i + 1 < Count; i++) d += Vector3.Distance(World(i), World(i + 1)); return d; }
    }

    public float ToNativePathUnits(float pos, PositionUnits units)
    {
        if (units == PositionUnits.PathUnits) return pos;
        float dist = units == PositionUnits.Normalized ? pos * PathLength : pos;
        for (int i = 0; i + 1 < Count; i++)
        {
            float seg = Vector3.Distance(World(i), World(i + 1));
            if (dist <= seg) return i + (seg > 0 ? dist / seg : 0f);
            dist -= seg;
        }
        return MaxPos;
    }
    // The path position nearest p, searching segments startSegment ± searchRadius (all if searchRadius < 0).
    public virtual float FindClosestPoint(Vector3 p, int startSegment, int searchRadius, int stepsPerSegment)
    {
        // stepsPerSegment is ignored here: each straight segment is solved exactly by projection,
        // while Cinemachine samples each segment in that many steps.
        if (Count < 2) return 0f;
        int from = 0, to = Count - 2;
        if (searchRadius >= 0) { from = Math.Max(0, startSegment - searchRadius); to = Math.Min(Count - 2, startSegment + searchRadius); }
        float best = 0f, bestD = float.MaxValue;
        for (int i = from; i <= to; i++)
        {
            Vector3 a = World(i), b = World(i + 1), ab = b - a;
            float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
            float d = (a + ab * t - p).sqrMagnitude;
            if (d < bestD) { bestD = d; best = i + t; }
        }
        return best;
    }
}

public class CinemachinePath : CinemachinePathBase
{
    [Serializable]
    public struct Waypoint
    {
        public Vector3 position;
    }
    public Waypoint[] m_Waypoints = new Waypoint[0];
    internal override int Count => m_Waypoints?.Length ?? 0;
    internal override Vector3 Local(int i) => m_Waypoints[i].position;
}

public class CinemachineSmoothPath : CinemachinePathBase
{
    [Serializable]
    public struct Waypoint
    {
        public Vector3 position;
    }
    public Waypoint[] m_Waypoints = new Waypoint[0];
    internal override int Count => m_Waypoints?.Length ?? 0;
    internal override Vector3 Local(int i) => m_Waypoints[i].position;
}
