/*
 * Fades a canvas group in while the equipped wieldable is a WeldableFlashlight, and out when
 * anything else or nothing is equipped. Attachment subscribes to the wieldables controller's
 * equip-start event and applies the currently active wieldable at once, so the panel matches what
 * is already held. Each change sets a target alpha and restarts one fade coroutine, which moves
 * the alpha toward the target frame by frame.
 */
using System.Collections;
using _Project.Scripts.Runtime.Weldable.Abilities;
using RenvaVo;
using RenvaVo.UISystem;
using RenvaVo.WieldableSystem;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.UISystem.Building
{
    public sealed class FlashlightUI : PlayerUIBehaviour
    {
        [SerializeField] [Range(0.1f, 20f)] private float alphaLerpSpeed = 7f;
        [SerializeField]
        private CanvasGroup canvasGroup;

        private IWieldablesController _wieldableController;
        private float _targetAlpha;

        private Coroutine _fadeCoroutine;
        
        protected override void OnAttachment()
        {
            GetModule(out _wieldableController);
            _wieldableController.WieldableEquipStarted += OnWieldableChanged;

            OnWieldableChanged(_wieldableController.ActiveWieldable);
        }
        
        protected override void OnDetachment()
        {
            _wieldableController.WieldableEquipStarted -= OnWieldableChanged;
        }

        private void OnWieldableChanged(IWieldable wieldable)
        {
            // The type test sends any other wieldable, and null, to the holster branch.
            if (wieldable != null && wieldable as WeldableFlashlight != null)
            {
                OnEquipFlashlight();
                return;
            }
            OnHolsterFlashlight();
        }
        
        private void OnHolsterFlashlight()
        {
            _targetAlpha = 0;
            if (_fadeCoroutine != null)
                StopCoroutine(_fadeCoroutine);
            _fadeCoroutine = StartCoroutine(C_FadeInterface());
        }

        private void OnEquipFlashlight()
        {
            _targetAlpha = 1;
            if (_fadeCoroutine != null)
                StopCoroutine(_fadeCoroutine);
            _fadeCoroutine = StartCoroutine(C_FadeInterface());
        }

        /// <summary>
        /// MoveTowards never overshoots, so the loop ends once the alpha reaches the target. With
        /// speed 7 at 60 fps, each frame moves the alpha by about 0.117.
        /// </summary>
        private IEnumerator C_FadeInterface()
        {
            while (!Mathf.Approximately(Mathf.Abs(canvasGroup.alpha - _targetAlpha), 0))
            {
                canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, _targetAlpha, Time.deltaTime * alphaLerpSpeed);
                yield return null;
            }

            _fadeCoroutine = null;
        }
    }
}
