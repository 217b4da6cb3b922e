/*
 * Names the two movement states of the player: idle and running.
 */
namespace Controller.Player
{
    public enum States
    {
        Idle,
        Run
    }
}
