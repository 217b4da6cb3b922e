using UnityEngine;

namespace Controller.Player
{
    /// <summary>
    /// How the player's input is taken: in ViewInput mode taps only look, they don't throw.
    /// </summary>
    public class PlayerControlController
    {
        public static PlayerControlController Instance { get; } = new PlayerControlController();

        public GameObject JoystickPannel { get; set; }

        public PlayerControlMode Mode { get; set; }

        public bool WorldSpaceJoystickEnabled { get; set; }
    }
}
