// Stand-in for the Unity engine: Random (one shared generator).
namespace UnityEngine;

public static class Random
{
    /// <summary>
    /// The generator is seeded by the system, with no InitState or state as Unity's Random has.
    /// </summary>
    static System.Random s_Rng = new();

    public static float value => (float)(s_Rng.Next(0, 0x1000001) / (double)0x1000000);
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    public static int Range(int minInclusive, int maxExclusive)
    {
        if (minInclusive == maxExclusive) return minInclusive;
        return maxExclusive > minInclusive ? s_Rng.Next(minInclusive, maxExclusive) : s_Rng.Next(maxExclusive + 1, minInclusive + 1);
    }
}
