// Stand-in for UnityEngine.Random: a seedable shared generator.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();
        public static void InitState(int seed) => _random = new System.Random(seed);
        /// <summary>Int overload: max is exclusive (min when max <= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);
        /// <summary>Float overload: max is inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(_random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
    }
}
