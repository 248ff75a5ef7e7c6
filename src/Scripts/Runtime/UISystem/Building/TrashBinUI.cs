/*
 * Fades a canvas group in while a WeldableTrashBin is the equipped wieldable, and out for any
 * other wieldable or none. It listens to WieldableEquipStarted between attachment and detachment,
 * retargets the alpha on each change, and restarts a single fade coroutine that moves the alpha
 * toward the target.
 */
using RenvaVo;
using RenvaVo.UISystem;
using RenvaVo.WieldableSystem;
using UnityEngine;
using _Project.Scripts.Runtime.Weldable.Abilities;

namespace _Project.Scripts.Runtime.UISystem.Building
{
    public sealed class TrashBinUI : PlayerUIBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [Range(0.1f, 20f)] [SerializeField] private float alphaLerpSpeed = 7f;

        private IWieldablesController _wieldableController;
        private float _targetAlpha;
        private Coroutine _fadeCoroutine;

        protected override void OnAttachment()
        {
            GetModule(out _wieldableController);
            _wieldableController.WieldableEquipStarted += OnWieldableChanged;
            // Applies the current wieldable immediately, so the interface starts in the right
            // state without waiting for the next equip.
            OnWieldableChanged(_wieldableController.ActiveWieldable);
        }

        protected override void OnDetachment()
        {
            _wieldableController.WieldableEquipStarted -= OnWieldableChanged;
        }

        private void OnWieldableChanged(IWieldable wieldable)
        {
            if (wieldable != null && wieldable as WeldableTrashBin != null)
            {
                OnEquipTrashBin();
            }
            else
            {
                OnHolsterTrashBin();
            }
        }

        private void OnHolsterTrashBin()
        {
            _targetAlpha = 0;
            // Stopping the running fade first means only one coroutine moves the alpha at a time.
            // It then continues from the current alpha toward the new target.
            if (_fadeCoroutine != null)
            {
                StopCoroutine(_fadeCoroutine);
            }
            _fadeCoroutine = StartCoroutine(C_FadeInterface());
        }

        private void OnEquipTrashBin()
        {
            _targetAlpha = 1f;
            if (_fadeCoroutine != null)
            {
                StopCoroutine(_fadeCoroutine);
            }
            _fadeCoroutine = StartCoroutine(C_FadeInterface());
        }

        private System.Collections.IEnumerator C_FadeInterface()
        {
            while (!Mathf.Approximately(Mathf.Abs(canvasGroup.alpha - _targetAlpha), 0f))
            {
                // The alpha moves at alphaLerpSpeed per second. At 7, a full fade from 0 to 1
                // takes about 1/7 of a second.
                canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, _targetAlpha, Time.deltaTime * alphaLerpSpeed);
                yield return null;
            }
            
            _fadeCoroutine = null;
        }
    }
}
