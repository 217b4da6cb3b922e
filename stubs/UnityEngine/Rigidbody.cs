// Stand-in for the Unity engine: Rigidbody (plain integration each fixed step) and joints as data.
using System;

namespace UnityEngine;

public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

[Flags]
public enum RigidbodyConstraints
{
    None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
    FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
    FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
}

public class Rigidbody : Component
{
    [SerializeField] float m_Mass = 1f;
    Vector3 m_Force, m_DeltaV;
    Vector3? m_MoveTo;

    public float mass { get => m_Mass; set => m_Mass = Math.Max(value, 1e-7f); }
    [field: SerializeField] public float drag { get; set; }
    [field: SerializeField] public bool isKinematic { get; set; }
    [field: SerializeField] public bool useGravity { get; set; } = true;
    [field: SerializeField] public RigidbodyConstraints constraints { get; set; }
    public Vector3 velocity { get; set; }
    public Vector3 angularVelocity { get; set; }
    public Vector3 position { get => transform.position; set => transform.position = value; }
    public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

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
    public void MovePosition(Vector3 position) => m_MoveTo = position;

    internal void Step(float dt)
    {
        if (m_MoveTo is Vector3 to) { transform.position = to; m_MoveTo = null; }
        if (isKinematic) { m_Force = m_DeltaV = Vector3.zero; return; }
        Vector3 v = velocity + m_Force * dt + m_DeltaV;
        if (useGravity) v += Physics.gravity * dt;
        m_Force = m_DeltaV = Vector3.zero;
        if (drag > 0f) v *= 1f / (1f + drag * dt);
        var c = constraints;
        if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
        if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
        if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
        velocity = v;
        if (v != Vector3.zero) transform.position += v * dt;
        Vector3 w = angularVelocity;
        if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
        if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
        if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
        if (w.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
    }
}

[Serializable]
public struct SoftJointLimit
{
    public float limit { get; set; }
    public float bounciness { get; set; }
    public float contactDistance { get; set; }
}

public class Joint : Component
{
    [field: SerializeField] public Rigidbody connectedBody { get; set; }
    [field: SerializeField] public Vector3 axis { get; set; } = Vector3.right;
}

public class ConfigurableJoint : Joint
{
    [field: SerializeField] public Vector3 secondaryAxis { get; set; } = Vector3.up;
    [field: SerializeField] public SoftJointLimit lowAngularXLimit { get; set; }
    [field: SerializeField] public SoftJointLimit highAngularXLimit { get; set; }
    [field: SerializeField] public SoftJointLimit angularYLimit { get; set; }
    [field: SerializeField] public SoftJointLimit angularZLimit { get; set; }
}
