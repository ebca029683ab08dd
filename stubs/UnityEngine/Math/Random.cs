// Stand-in for UnityEngine.Random: random numbers from one shared System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();
        private static readonly object gate = new object();

        internal static void Seed(int seed)
        {
            lock (gate)
            {
                generator = new System.Random(seed);
            }
        }

        // Uniform in [0, 1], both ends included.
        public static float value
        {
            get
            {
                lock (gate)
                {
                    return (float)(generator.Next() / (double)(int.MaxValue - 1));
                }
            }
        }

        // Uniform between min and max, both ends included.
        public static float Range(float min, float max)
        {
            float result = min + (max - min) * value;
            return Math.Max(Math.Min(min, max), Math.Min(Math.Max(min, max), result));
        }

        // Uniform integer in [min, max); min when max == min; in (max, min] when max < min.
        public static int Range(int min, int max)
        {
            lock (gate)
            {
                if (max > min)
                {
                    return (int)generator.NextInt64(min, max);
                }
                if (max == min)
                {
                    return min;
                }
                return (int)generator.NextInt64(max + 1L, min + 1L);
            }
        }
    }
}
