// Stand-in for the Unity engine's Random: seeded pseudo-random numbers.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();
        private static int s_Seed;

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Random = new System.Random(value);
            }
        }

        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
        }

        // Integer form: min inclusive, max exclusive (returns min when max <= min).
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return s_Random.Next(min, max);
        }

        // Float form: both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }
    }
}
