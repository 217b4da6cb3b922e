/*
 * Names the two modes a player's control can be in.
 */
namespace Controller.Player
{
    public enum PlayerControlMode
    {
        Control,
        ViewInput
    }
}
