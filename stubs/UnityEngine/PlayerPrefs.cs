// Stand-in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath: read when a scene starts, written when the game quits.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";

        /// <summary>
        /// Only integers are kept. Unity's PlayerPrefs also stores floats and strings.
        /// </summary>
        private static readonly Dictionary<string, int> Values = new Dictionary<string, int>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        internal static void Read()
        {
            Values.Clear();
            if (!File.Exists(FilePath))
            {
                return;
            }

            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                Values[parts[0]] = int.Parse(parts[1], CultureInfo.InvariantCulture);
            }
        }

        internal static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value.ToString(CultureInfo.InvariantCulture));
            }

            File.WriteAllLines(FilePath, lines);
        }
    }
}
