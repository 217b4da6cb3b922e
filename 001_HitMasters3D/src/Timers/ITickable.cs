namespace Timers
{
    /// <summary>
    /// Marks the classes driven by the frame loop.
    /// </summary>
    public interface ITickable { }
}
