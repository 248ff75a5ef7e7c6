/*
 * Registered service that fades a background image's alpha in or out over a given time using a
 * coroutine.
 */
namespace _Project.Scripts.Runtime.GUi.Utilities
{
    using LocatorServices;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class FadeManager : MonoBehaviour, IFadeManager
    {
        [SerializeField] private Image _imageBackground;

        private void Awake()
        {
            ServiceLocator.Register(this);
        }

        public void ToggleFadeValue(float duration, bool state)
        {
            StartCoroutine(Fade(duration, state));
        }
        
        private IEnumerator Fade(float duration, bool state)
        {
            Color currentColor = _imageBackground.color;
            Color targetColor = currentColor;
            targetColor.a = state ? 1 : 0;
            
            float elapsedTime = 0;

            // Lerps from the color read at the start using scaled deltaTime; with duration 2, the
            // alpha is halfway after 1 second. A duration of 0 or less skips the loop.
            while (elapsedTime < duration)
            {
                _imageBackground.color = Color.Lerp(currentColor, targetColor, elapsedTime / duration);
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            // Sets the exact target, since the loop ends before the ratio reaches 1.
            _imageBackground.color = targetColor;
        }
    }
}
