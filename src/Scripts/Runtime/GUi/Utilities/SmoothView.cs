/*
 * View that fades its CanvasGroup alpha instead of switching at once. Enable activates the object
 * and fades from 0 to 1, while Disable fades from 1 to 0. Both register UpdateTransition with
 * UpdateManager until the fade completes, and only a finished fade-out deactivates the object.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.GUi.Utilities
{
    public class SmoothView : View
    {
        [SerializeField] private float transitionTime = 0.1f;
        [SerializeField] private CanvasGroup canvasGroup;
        private float _startTime;
        private float _startAlpha;
        private float _endAlpha;
        
        public override void Enable()
        {
            if (IsActive)
                return;
            
            gameObject.SetActive(true);
            
            _startAlpha = 0;
            _endAlpha = 1;
            
            // Unscaled time keeps fades running while the game's time scale is 0.
            _startTime = Time.unscaledTime;
            UpdateManager.AddUpdate(UpdateTransition);
        }

        public override void Disable()
        {
            if (!IsActive)
                return;
            
            _startAlpha = 1;
            _endAlpha = 0;
            
            _startTime = Time.unscaledTime;
            UpdateManager.AddUpdate(UpdateTransition);
        }

        private void UpdateTransition()
        {
            // Progress is elapsed unscaled time over transitionTime, and Mathf.Lerp clamps it.
            // With 0.1 s, a fade-in shows alpha 0.5 after 0.05 s.
            var transitionValue = (Time.unscaledTime - _startTime) / transitionTime;
            var value = Mathf.Lerp(_startAlpha, _endAlpha, transitionValue);
            SetCanvasGroupAlpha(value);
            
            if (transitionValue < 1)
                return;
            
            UpdateManager.RemoveUpdate(UpdateTransition);
            
            if (value < 0.1f)
                base.Disable();
        }

        private void SetCanvasGroupAlpha(float alpha)
        {
            if (canvasGroup != null)
            {
                canvasGroup.alpha = alpha;
            }
        }
    }
}
