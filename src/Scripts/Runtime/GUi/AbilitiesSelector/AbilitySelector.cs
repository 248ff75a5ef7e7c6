/*
 * One slot on the ability wheel. It stores a select callback and shows the active icon when a
 * callback is set, or the locked icon when none is. It highlights on pointer enter and clears on
 * exit.
 */
using _Project.Scripts.Runtime.GUi.Utilities;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace _Project.Scripts.Runtime.GUi.AbilitiesSelector
{
    public class AbilitySelector : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private View highLight;
        [SerializeField] private View abilityActiveIcon;
        [SerializeField] private View abilityLockedIcon;
        [SerializeField] private AbilityId abilityId;

        public AbilityId AbilityId => abilityId;

        private Action _onSelect;

        public void SetupData(Action onSelect)
        {
            _onSelect = onSelect;
            abilityActiveIcon.SetActive(onSelect != null);
            abilityLockedIcon.SetActive(onSelect == null);
        }
        
        /// <summary>
        /// Returns the slot to locked, with no callback and no highlight; AbilitiesWheelUI calls
        /// this before assigning callbacks.
        /// </summary>
        public void ResetData()
        {
            _onSelect = null;
            
            abilityActiveIcon.SetActive(false);
            abilityLockedIcon.SetActive(true);
            highLight.Disable();
        }

        /// <summary>
        /// Does nothing when no callback is stored, so locked slots ignore selection.
        /// </summary>
        public void _OnSelect()
        {
            _onSelect?.Invoke();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            highLight.Enable();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            highLight.Disable();
        }
    }
}
