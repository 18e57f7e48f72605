// Stand-in for Unity's Random: a seeded System.Random, reseeded by EngineHost.Reset so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random(EngineHost.RandomSeed);

        internal static void Reseed(int seed) { rng = new System.Random(seed); }

        // 0..1 inclusive.
        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

        // min..max inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min..max-1; min when max <= min.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }
}
