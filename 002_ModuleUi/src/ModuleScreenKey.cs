/*
 * String keys naming the UI screens, such as the values compared with ScreenKey in ViewsStorage.
 * Most values equal their constant's name through nameof, but some do not.
 */
using UnityEngine;

namespace Module.Ui
{
    public class ModuleScreenKey
    {
        public const string None = "None";
        public const string MainMenu = nameof(MainMenu);
        public const string Ingame = nameof(Ingame);
        public const string Result = nameof(Result);
        /// <summary>
        /// WinMenu and LoseMenu hold the shorter strings "Win" and "Lose", so looking these up by
        /// constant name would not match.
        /// </summary>
        public const string WinMenu = "Win";
        public const string LoseMenu = "Lose";
        public const string RewardMenu = nameof(RewardMenu);
        public const string RewardItemDemonstrationMenu = nameof(RewardItemDemonstrationMenu);
        public const string Shop = nameof(Shop);
        public const string PlayerControl = nameof(PlayerControl);
        public const string Transition = nameof(Transition);
        public const string Settings = nameof(Settings);
        public const string PauseScreen = nameof(PauseScreen);
        public const string Dialog = nameof(Dialog);
        public const string RateUs = nameof(RateUs);
        public const string Loading = nameof(Loading);
    }
}
