using UnityEngine;

namespace HitMasters3D
{
    /// <summary>
    /// Marks the animated skeleton that the ragdoll's SlaveController follows.
    /// </summary>
    public class MasterController : MonoBehaviour
    {
    }
}
