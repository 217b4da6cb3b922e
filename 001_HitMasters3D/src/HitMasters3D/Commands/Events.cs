namespace HitMasters3D.Commands
{
    /// <summary>
    /// Event classes of the event provider; each is raised where its static twin is.
    /// </summary>
    public class OnLevelStartedEvent { }
    public class BeginLevelEvent { }
    public class LevelStateLoadNextLevelEvent { }
    public class LevelStateWinEvent { }
    public class LevelStateLoseEvent { }
    public class OnLoseScreenNoThanksButtonClickedEvent { }
    public class OnPlayerKilledEvent { }
    public class OnSceneLoadedEvent { }
}
