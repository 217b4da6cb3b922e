using HitMasters3D.Manager;
using Module.Shared;

namespace Module.Features
{
    /// <summary>
    /// Switches the level's outcome through LevelStatesManager: Gold is a win, and stays the
    /// outcome while the next level loads.
    /// </summary>
    public class GameStateSwitcher
    {
        public class Info
        {
            public GameStateType CurrentGameState => LevelStatesManager.State switch
            {
                LevelState.Win or LevelState.LoadNextLevel => GameStateType.Gold,
                LevelState.Lose => GameStateType.Lose,
                _ => GameStateType.None
            };
        }

        public static GameStateSwitcher Instance { get; } = new GameStateSwitcher();

        public Info GameStateInfo { get; } = new Info();

        public void SwitchGameState(GameStateType state)
        {
            if (GameStateInfo.CurrentGameState == state)
                return;

            LevelStatesManager.SetState(state == GameStateType.Gold ? LevelState.Win : LevelState.Lose);
        }
    }
}
