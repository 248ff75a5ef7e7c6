using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RenvaVo.InputSystem
{
    /// <summary>
    /// Locks and hides the cursor unless an unlocker holds it: the cursor is free and shown while any object that
    /// was added as an unlocker has not been removed.
    /// </summary>
    public static class CursorLocker
    {
        private static readonly List<object> Unlockers = new List<object>();

        static CursorLocker()
        {
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        public static void AddCursorUnlocker(object unlocker)
        {
            if (unlocker == null || Unlockers.Contains(unlocker))
            {
                return;
            }

            Unlockers.Add(unlocker);
            UpdateCursor();
        }

        public static void RemoveCursorUnlocker(object unlocker)
        {
            if (Unlockers.Remove(unlocker))
            {
                UpdateCursor();
            }
        }

        private static void UpdateCursor()
        {
            bool unlocked = Unlockers.Count > 0;
            Cursor.lockState = unlocked ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = unlocked;
        }

        private static void OnSceneUnloaded(Scene scene)
        {
            Unlockers.Clear();
        }
    }
}
