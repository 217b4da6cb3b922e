/*
 * Screen animation keys; nameof makes each value equal its name, e.g. "Show".
 */
namespace Module.Ui
{
    public static class AnimationKeys
    {
        public static class Screen
        {
            public const string Show = nameof(Show);
            public const string Hide = nameof(Hide);
        }
    }
}
