/*
 * Registered service that spawns subtitle prefabs under a vertical layout group, starts their
 * fade-in and schedules each one for destruction after its own DestroyTime.
 */
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Subtitles
{
    public class SubtitlesManager : MonoBehaviour, ISubtitlesManager
    {
        [SerializeField] private VerticalLayoutGroup _parent;
        
        /// <summary>
        /// Holds only the latest spawned subtitle; earlier ones stay until their own timers destroy
        /// them.
        /// </summary>
        private SubtitlesUI _activeSubtitle;

        private void Awake()
        {
            ServiceLocator.Register(this);
        }

        public void ShowSubtitle(SubtitlesUI subtitlesPrefab)
        {
            _activeSubtitle = Instantiate(subtitlesPrefab, _parent.transform);
            _activeSubtitle.Enable();
            Destroy(_activeSubtitle.gameObject, _activeSubtitle.DestroyTime);
        }
    }
}
