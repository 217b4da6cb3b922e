// Stand-in for the Unity engine: UnityEngine.Animations constraints (sources kept as data; LookAt turns its transform).
using System.Collections.Generic;

namespace UnityEngine.Animations;

public struct ConstraintSource
{
    public Transform sourceTransform { get; set; }
    public float weight { get; set; }
}

/// <summary>
/// Only a flag here: unlike Unity's, this constraint never moves its transform.
/// </summary>
public class ParentConstraint : Behaviour
{
    public bool constraintActive { get; set; }
}

public class LookAtConstraint : Behaviour
{
    readonly List<ConstraintSource> m_Sources = new();
    public bool constraintActive { get; set; }
    public int AddSource(ConstraintSource source) { m_Sources.Add(source); return m_Sources.Count - 1; }
    public void RemoveSource(int index) => m_Sources.RemoveAt(index);

    void LateUpdate()
    {
        if (!constraintActive) return;
        Vector3 sum = Vector3.zero; float total = 0f;
        foreach (var s in m_Sources)
            if (s.sourceTransform != null && s.weight > 0f) { sum += s.sourceTransform.position * s.weight; total += s.weight; }
        if (total > 0f) transform.LookAt(sum / total);
    }
}
