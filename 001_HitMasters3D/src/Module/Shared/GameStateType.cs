/*
 * Names the game states: none, gold and lose.
 */
namespace Module.Shared
{
    public enum GameStateType
    {
        None,
        Gold,
        Lose
    }
}
