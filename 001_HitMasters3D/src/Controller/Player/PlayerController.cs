using HitMasters3D.Manager;
using HitMasters3D.Presenter;

namespace Controller.Player
{
    /// <summary>
    /// The level's player as the game manager drives it.
    /// </summary>
    public class PlayerController
    {
        public static PlayerController Instance { get; } = new PlayerController();

        public PlayerPresenter player => GameManager.Instance.PlayerPresenter;

        public void OnLevelBegin()
        {
            player.Activate();
        }

        /// <summary>
        /// After a continue the player is whole again and picks up where it stopped.
        /// </summary>
        public void ContinueGameLeftPrereviousState()
        {
            GameManager.HardModePlayerHealth = GameManager.MaxPlayerHealth;
            player.ResmobilizeMovement();
            PlayerControlController.Instance.Mode = PlayerControlMode.Control;
        }
    }
}
