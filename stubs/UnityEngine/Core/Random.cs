// Stand-in for Unity's Random: seedable pseudo-random numbers.
namespace UnityEngine
{
    /// <summary>
    /// Draws from System.Random, so a seed gives a different sequence than in Unity, and value
    /// never reaches 1, which Unity's can.
    /// </summary>
    public static class Random
    {
        private static System.Random s_Rng = new System.Random();

        public static void InitState(int seed) => s_Rng = new System.Random(seed);

        public static float value => (float)s_Rng.NextDouble();

        // Float range: min and max both inclusive.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (float)s_Rng.NextDouble();

        // Int range: max exclusive (returns min when max <= min).
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : s_Rng.Next(minInclusive, maxExclusive);

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
