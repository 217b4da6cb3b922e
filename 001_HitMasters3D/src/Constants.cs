public static class Constants
{
    // Inspector headers of the platform-only fields.
    public const string ANDROID_ONLY = "Android only";
    public const string IOS_ONLY = "iOS only";

    /// <summary>
    /// A text meaning "none".
    /// </summary>
    public const string ClearString = "";

    public static class Character
    {
        /// <summary>
        /// How fast a character turns to align, per second.
        /// </summary>
        public const float ALIGN_SPEED = 10f;
    }
}
