using System;

namespace HitMasters3D.Service
{
    /// <summary>
    /// The level's settings as the game's systems read them.
    /// </summary>
    public class LevelConfigProvider
    {
        [Serializable]
        public class LevelConfig
        {
            public CommonConfig Common = new CommonConfig();
        }

        [Serializable]
        public class CommonConfig
        {
            /// <summary>
            /// The extra downward pull on ragdoll parts, in units per second squared.
            /// </summary>
            public float Gravity = 9.81f;
        }

        public LevelConfig Config { get; } = new LevelConfig();
    }
}
