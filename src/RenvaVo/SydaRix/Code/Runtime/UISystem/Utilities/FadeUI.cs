/*
 * Fades an image's alpha over _duration seconds in a coroutine started by _ToggleFade. Passing
 * true fades to 0; passing false fades to _fullFadeValue.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Utilities
{
    public class FadeUI : MonoBehaviour
    {
        [SerializeField] private float _duration = 0.1f;
        [SerializeField] private float _fullFadeValue = 1;
        [SerializeField] private Image _imageToFade;

        public void _ToggleFade(bool isFading)
        {
            StartCoroutine(Fade(isFading));
        }

        private IEnumerator Fade(bool isFading)
        {
            Color targetColor = _imageToFade.color;
            float elapsedTime = 0;
            float initialFade = targetColor.a;
            float targetFade = isFading ? 0 : _fullFadeValue;

            while (elapsedTime < _duration)
            {
                // Alpha is interpolated from the starting value by elapsed fraction. Fading from 1
                // toward 0, 0.05 s into a 0.1 s fade gives 0.5.
                targetColor.a = Mathf.Lerp(initialFade, targetFade, elapsedTime / _duration);
                _imageToFade.color = targetColor;
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            // The exact target is set after the loop because the last frame's fraction stays below
            // 1.
            targetColor.a = targetFade;
            _imageToFade.color = targetColor;
        }
    }
}
