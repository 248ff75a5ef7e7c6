/*
 * Animates a loading label while enabled: the coroutine started in OnEnable loops forever, and
 * OnDisable stops it.
 */
namespace _Project.Scripts.Runtime.GUi.Utilities
{
    using System.Collections;
    using LocalizationSystem;
    using TMPro;
    using UnityEngine;

    public class LoadingScreenAnimation : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _loadingText;
        [SerializeField] private LocalizationPicker _loadingScreenPicker;
        [SerializeField] private float _waitingDelay = 0.25f;

        private Coroutine _animationRoutine;

        private void OnEnable()
        {
            _animationRoutine = StartCoroutine(AnimateText());
        }

        /// <summary>
        /// Each cycle resets the text to the picker's current text, then adds one dot per
        /// _waitingDelay, giving three dots after 0.75 seconds with the default delay. The final
        /// yield waits one frame before the next reset.
        /// </summary>
        private IEnumerator AnimateText()
        {
            while (true)
            {
                _loadingText.text = _loadingScreenPicker.GetText();

                yield return new WaitForSeconds(_waitingDelay);
                _loadingText.text += ".";
                yield return new WaitForSeconds(_waitingDelay);
                _loadingText.text += ".";
                yield return new WaitForSeconds(_waitingDelay);
                _loadingText.text += ".";
            
                yield return null;
            }
        }

        private void OnDisable()
        {
            if (_animationRoutine != null)
                StopCoroutine(_animationRoutine);
        }
    }
}
