namespace HitMasters3D.Gameplay.LevelStages
{
    /// <summary>
    /// An interactable presenter that a tap may turn off while CanSkip holds.
    /// </summary>
    public interface ISkippable
    {
        bool CanSkip { get; }
    }
}
