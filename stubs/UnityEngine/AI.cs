// Stand-in for the Unity engine: UnityEngine.AI.NavMeshAgent (moves straight toward its destination).
namespace UnityEngine.AI;

public class NavMeshAgent : Behaviour
{
    Vector3 m_Destination;
    bool m_HasPath;
    [field: SerializeField] public float speed { get; set; } = 3.5f;
    public bool isStopped { get; set; }

    /// <summary>
    /// Always reports success; Unity returns false when the agent is not on a NavMesh.
    /// </summary>
    public bool SetDestination(Vector3 target) { m_Destination = target; m_HasPath = true; return true; }
    public void ResetPath() => m_HasPath = false;

    internal void Tick()
    {
        if (!m_HasPath || isStopped) return;
        Vector3 pos = transform.position, to = m_Destination - pos;
        float dist = to.magnitude;
        if (dist <= 1e-4f) return;
        float step = Mathf.Min(speed * Time.deltaTime, dist);
        transform.position = pos + to / dist * step;
        var flat = new Vector3(to.x, 0f, to.z);
        if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
    }
}
