// Part of a stand-in for the Unity engine (the maths types), written from the game's calls.

namespace UnityEngine
{
    // Shared generator for game code (main thread only, as in the engine).
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // Float in [0, 1], both ends included.
        public static float value => rng.NextInt64(0, (1L << 24) + 1) / 16777216f;

        // Floats: both ends included.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        // Ints: the top is excluded; min is returned when min == max. If min > max, the result
        // lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return (int)(minInclusive + rng.NextInt64((long)maxExclusive - minInclusive));
            return (int)(minInclusive - rng.NextInt64((long)minInclusive - maxExclusive));
        }
    }
}
