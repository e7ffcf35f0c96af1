// Stand-in for Unity's UnityEngine.Random: real pseudo-random numbers on a System.Random
// (int Range: max exclusive; float Range: both ends inclusive; InitState reseeds).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>Reseeds the generator so the sequence repeats.</summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>0..1, both inclusive.</summary>
        public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

        /// <summary>min..max, both inclusive.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>min..max-1; min when the range is empty; (max, min] when max &lt; min, as Unity.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return rng.Next(min, max);
            return max + 1 + rng.Next(0, min - max);
        }
    }
}
