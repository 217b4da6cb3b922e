/*
 * Event-name strings and enums for level type, difficulty and result, grouped as shared keys for
 * analytics reporting.
 */
namespace Module.MarketingSDK
{
    public static class AnalyticKeys
    {
        public enum LevelType
        {
            Common,
            Boss,
            Bonus
        }

        public enum LevelDifficult
        {
            Standard,
            Easy,
            Hard
        }

        /// <summary>
        /// Exit is a fourth outcome besides win, lose and draw.
        /// </summary>
        public enum LevelResult
        {
            Win,
            Lose,
            Draw,
            Exit
        }

        /// <summary>
        /// Names come in start/finish pairs for levels, sessions and tutorials.
        /// </summary>
        public const string LevelStart = "level_start";

        public const string LevelFinish = "level_finish";

        public const string SessionStart = "session_start";

        public const string SessionFinish = "session_finish";

        public const string TutorialStart = "tutorial_start";

        public const string TutorialFinish = "tutorial_finish";
    }
}
