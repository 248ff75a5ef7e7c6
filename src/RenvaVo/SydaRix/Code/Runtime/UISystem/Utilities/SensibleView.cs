/*
 * Raises UnityEvents set in the inspector whenever this component is enabled or disabled, so scene
 * wiring can react to visibility changes without code.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Utilities
{
    public class SensibleView : MonoBehaviour
    {
        [SerializeField] private UnityEvent _onEnable;
        [SerializeField] private UnityEvent _onDisable;

        private void OnEnable()
        {
            _onEnable?.Invoke();
        }

        private void OnDisable()
        {
            _onDisable?.Invoke();
        }
    }
}
