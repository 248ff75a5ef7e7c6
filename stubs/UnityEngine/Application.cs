// Stand-in for the Unity engine: Application. Quit ends the run after the frame and sends OnApplicationQuit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static bool QuitPending;

        public static event Action quitting;

        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "parking-game");

        public static void Quit()
        {
            QuitPending = true;
        }

        internal static void RaiseQuitting()
        {
            quitting?.Invoke();
        }
    }
}
