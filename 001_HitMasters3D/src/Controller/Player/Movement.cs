using UnityEngine;

namespace Controller.Player
{
    /// <summary>
    /// The player's run: Run sets it going along the level's path.
    /// </summary>
    public class Movement : MonoBehaviour
    {
        public States MovementState { get; set; }
    }
}
