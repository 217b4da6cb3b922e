// Stand-in for the Unity engine: UnityEngine.AI.NavMeshAgent (moves straight toward its destination).
namespace UnityEngine.AI;

public class NavMeshAgent : Behaviour
{
    Vector3 m_Destination;
    [field: SerializeField] public float speed { get; set; } = 3.5f;
    [field: SerializeField] public float acceleration { get; set; } = 8f;
    [field: SerializeField] public float angularSpeed { get; set; } = 120f;
    [field: SerializeField] public float stoppingDistance { get; set; }
    public bool isStopped { get; set; }
    public bool hasPath { get; private set; }
    public Vector3 velocity { get; private set; }
    public Vector3 destination { get => hasPath ? m_Destination : transform.position; set => SetDestination(value); }
    public float remainingDistance => hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

    public bool SetDestination(Vector3 target) { m_Destination = target; hasPath = true; return true; }
    public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
    public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }

    internal void Tick()
    {
        if (!hasPath || isStopped) { velocity = Vector3.zero; return; }
        Vector3 pos = transform.position, to = m_Destination - pos;
        float dist = to.magnitude;
        if (dist <= Mathf.Max(stoppingDistance, 1e-4f)) { velocity = Vector3.zero; return; }
        float step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
        transform.position = pos + to / dist * step;
        velocity = Time.deltaTime > 0 ? to / dist * speed : Vector3.zero;
        var flat = new Vector3(to.x, 0f, to.z);
        if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
    }
}
