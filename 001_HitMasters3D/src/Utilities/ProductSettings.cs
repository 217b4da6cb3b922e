namespace Utilities
{
    /// <summary>
    /// The game's input settings: roaming mode skips presenters on release, tablet mode throws
    /// while the pointer is held.
    /// </summary>
    public static class ProductSettings
    {
        public static bool IsRoamingMode { get; set; }

        public static bool IsTabletMode { get; set; }
    }
}
