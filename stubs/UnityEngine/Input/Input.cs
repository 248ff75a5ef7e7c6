// Stand-in for the Unity engine: the legacy Input class. The host or a test presses and releases keys and mouse buttons with Press and Release; a press is "down" only during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> DownFrames = new Dictionary<KeyCode, int>();

        static Input()
        {
            EngineLoop.SceneReset += Reset;
        }

        /// <summary>Presses a key (or a mouse button, KeyCode.Mouse0 and on): GetKeyDown sees it during the next frame. A held key is not pressed again.</summary>
        public static void Press(KeyCode key)
        {
            if (Held.Add(key))
            {
                DownFrames[key] = Time.frameCount + 1;
            }
        }

        /// <summary>Releases a key so that it can be pressed again.</summary>
        public static void Release(KeyCode key)
        {
            Held.Remove(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return DownFrames.TryGetValue(key, out int frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        private static void Reset()
        {
            Held.Clear();
            DownFrames.Clear();
        }
    }
}
