using HitMasters3D.Manager;

public static class LHelper
{
    /// <summary>
    /// Loads the active scene again.
    /// </summary>
    public static void RestartGame()
    {
        ScenesLoader.Instance.RestartActive();
    }
}
