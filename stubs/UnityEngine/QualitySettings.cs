// Stand-in for the Unity engine: QualitySettings with Unity's six default levels. Setting a level also sets vSyncCount to that level's own value (off for the two lowest).
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static readonly string[] Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static readonly int[] LevelVSyncCounts = { 0, 0, 1, 1, 1, 1 };
        private static int _level = Names.Length - 1;

        public static string[] names => (string[])Names.Clone();

        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index)
        {
            if (index < 0 || index >= Names.Length)
            {
                return;
            }

            _level = index;
            vSyncCount = LevelVSyncCounts[index];
        }
    }
}
