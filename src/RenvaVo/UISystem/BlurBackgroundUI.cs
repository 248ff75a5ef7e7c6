/*
 * Registers the most recently awakened instance in a static field, so the static EnableBlur and
 * DisableBlur calls can toggle its blur object. With no live instance, those calls do nothing.
 */
using UnityEngine;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// The blurred backdrop behind full-screen panels; the static calls show and hide the scene's one.
    /// </summary>
    public class BlurBackgroundUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject _blur;

        private static BlurBackgroundUI s_Instance;

        public static void EnableBlur()
        {
            SetBlur(true);
        }

        public static void DisableBlur()
        {
            SetBlur(false);
        }

        private static void SetBlur(bool enable)
        {
            if (s_Instance != null)
            {
                s_Instance._blur.SetActive(enable);
            }
        }

        private void Awake()
        {
            s_Instance = this;
            // The blur starts hidden until it is enabled.
            _blur.SetActive(false);
        }

        private void OnDestroy()
        {
            // The field is cleared only when it still points here, so destroying an older instance
            // does not unregister a newer one.
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }
    }
}
