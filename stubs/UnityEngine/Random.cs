// Stand-in for UnityEngine.Random (Unity engine math, as Unity defines it), backed by System.Random.
namespace UnityEngine {
    public static class Random {
        static System.Random s_Random = new System.Random();

        // 0..1, both ends included.
        public static float value { get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); } }

        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive > minInclusive ? s_Random.Next(minInclusive, maxExclusive) : minInclusive; }
    }
}
