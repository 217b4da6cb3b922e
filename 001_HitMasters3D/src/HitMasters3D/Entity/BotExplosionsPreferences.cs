namespace HitMasters3D.Entity
{
    /// <summary>
    /// Explosion force per mass band of an enemy's body (Force mode divides it by the mass).
    /// </summary>
    public static class BotExplosionsPreferences
    {
        public static float RocketForceLessThan200KgMultiplier { get; set; } = 30000f;

        public static float RocketForce200To350KgMultiplier { get; set; } = 50000f;

        public static float RocketForceMoreThan350KgMultiplier { get; set; } = 80000f;
    }
}
