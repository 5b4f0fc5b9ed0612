// Stand-ins for Unity's RenderSettings and QualitySettings: the values set on them; nothing is rendered.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public static class QualitySettings
    {
        private static int level = 2;

        public static int antiAliasing { get; set; }
        /// <summary>
        /// Ignores applyExpensiveChanges; keeps only the index.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
        public static int GetQualityLevel() => level;
    }
}
