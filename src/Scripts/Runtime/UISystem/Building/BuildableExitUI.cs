/*
 * Fades a canvas group in when the building controller reports that building has started, and out
 * when building stops. Attachment fetches the controller module and subscribes to both events, and
 * detachment unsubscribes from them. Each event sets a target alpha and restarts a single fade
 * coroutine, which steps the alpha toward that target every frame.
 */
using System.Collections;
using _Project.Scripts.Runtime.Building.Controllers;
using RenvaVo.UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.UISystem.Building
{
    public sealed class BuildableExitUI : PlayerUIBehaviour
    {
        /// <summary>
        /// Alpha units per second. At 7, a full fade from 0 to 1 takes about 0.14 seconds.
        /// </summary>
        [SerializeField] [Range(0.1f, 20f)] private float alphaLerpSpeed = 7f;
        [SerializeField]
        private CanvasGroup canvasGroup;

        private IBuildingController _buildingController;
        private float _targetAlpha;

        private Coroutine _fadeCoroutine;
        
        protected override void OnAttachment()
        {
            GetModule(out _buildingController);
            _buildingController.BuildingStarted += OnBuildStart;
            _buildingController.BuildingStopped += OnBuildEnd;
        }

        protected override void OnDetachment()
        {
            _buildingController.BuildingStarted -= OnBuildStart;
            _buildingController.BuildingStopped -= OnBuildEnd;
        }

        private void OnBuildEnd()
        {
            _targetAlpha = 0;
            // Stopping the running fade first keeps two coroutines from pushing the alpha toward
            // different targets.
            if (_fadeCoroutine != null)
                StopCoroutine(_fadeCoroutine);
            _fadeCoroutine = StartCoroutine(C_FadeInterface());
        }

        private void OnBuildStart()
        {
            _targetAlpha = 1;
            if (_fadeCoroutine != null)
                StopCoroutine(_fadeCoroutine);
            _fadeCoroutine = StartCoroutine(C_FadeInterface());
        }

        private IEnumerator C_FadeInterface()
        {
            while (!Mathf.Approximately(Mathf.Abs(canvasGroup.alpha - _targetAlpha), 0))
            {
                canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, _targetAlpha, Time.deltaTime * alphaLerpSpeed);
                yield return null;
            }

            // Marks that no fade is running, so the next event has no coroutine to stop.
            _fadeCoroutine = null;
        }
    }
}
