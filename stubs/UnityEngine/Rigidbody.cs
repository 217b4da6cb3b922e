// Stand-in for the Unity engine: Rigidbody (plain integration each fixed step) and joints as data.
using System;

namespace UnityEngine;

public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

[Flags]
public enum RigidbodyConstraints
{
    None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeAll = 126,
}

public class Rigidbody : Component
{
    [SerializeField] float m_Mass = 1f;
    Vector3 m_Force, m_DeltaV;

    public float mass { get => m_Mass; set => m_Mass = Math.Max(value, 1e-7f); }
    [field: SerializeField] public bool isKinematic { get; set; }
    [field: SerializeField] public bool useGravity { get; set; } = true;
    [field: SerializeField] public RigidbodyConstraints constraints { get; set; }
    public Vector3 velocity { get; set; }
    public Vector3 position { get => transform.position; set => transform.position = value; }

    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
    {
        switch (mode)
        {
            case ForceMode.Force: m_Force += force / m_Mass; break;
            case ForceMode.Acceleration: m_Force += force; break;
            case ForceMode.Impulse: m_DeltaV += force / m_Mass; break;
            case ForceMode.VelocityChange: m_DeltaV += force; break;
        }
    }

    /// <summary>
    /// Only linear motion is integrated, with no drag, rotation or collision response, so the
    /// rotation bits in FreezeAll do nothing here, while Unity's Rigidbody also rotates and applies
    /// drag.
    /// </summary>
    internal void Step(float dt)
    {
        if (isKinematic) { m_Force = m_DeltaV = Vector3.zero; return; }
        Vector3 v = velocity + m_Force * dt + m_DeltaV;
        if (useGravity) v += Physics.gravity * dt;
        m_Force = m_DeltaV = Vector3.zero;
        var c = constraints;
        if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
        if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
        if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
        velocity = v;
        if (v != Vector3.zero) transform.position += v * dt;
    }
}

[Serializable]
public struct SoftJointLimit
{
    public float limit { get; set; }
}

public class ConfigurableJoint : Component
{
    [field: SerializeField] public Vector3 axis { get; set; } = Vector3.right;
    [field: SerializeField] public Vector3 secondaryAxis { get; set; } = Vector3.up;
    [field: SerializeField] public SoftJointLimit lowAngularXLimit { get; set; }
    [field: SerializeField] public SoftJointLimit highAngularXLimit { get; set; }
    [field: SerializeField] public SoftJointLimit angularYLimit { get; set; }
    [field: SerializeField] public SoftJointLimit angularZLimit { get; set; }
}
