/*
 * Base for a panel showing one interaction type's title, description and hold progress. ShowInfo
 * takes the interactable's InteractionData for this panel's type and subscribes to its
 * DescriptionChanged so later description edits reach the text. HideInfo drops that subscription
 * before disabling.
 */
using RenvaVo;
using _Project.Scripts.Runtime.GUi.Utilities;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;

namespace _Project.Scripts.Runtime.Interaction.GUI
{
    public abstract class InteractableInfoDisplayer : SmoothView
    {
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private Image _progression;

        private InteractionData _currentData;

        public abstract InteractionType GetInteractionType();

        private void Start()
        {
            SetInteractionProgress(0);
        }

        public virtual void ShowInfo(IInteractable interactable)
        {
            Enable();
            SetInteractionProgress(0);
            // Unsubscribes from the previous data first, so only the current data can rewrite the
            // description.
            if(_currentData != null)
                _currentData.DescriptionChanged -= UpdateDescription;
            _currentData = interactable.GetInteractionData(GetInteractionType());
            _currentData.DescriptionChanged += UpdateDescription;
            UpdateInfo(interactable);
        }

        /// <summary>
        /// Ignores its argument and reads _currentData, so ShowInfo must have run first to give it
        /// a source.
        /// </summary>
        public virtual void UpdateInfo(IInteractable interactable)
        {
            _name.text = _currentData.Title;
            _description.text = _currentData.Description;
        }

        private void UpdateDescription(string newDescription)
        {
            _description.text = newDescription;
        }
        
        
        public virtual void HideInfo()
        {
            if(_currentData != null)
                _currentData.DescriptionChanged -= UpdateDescription;
            Disable();
        }

        public virtual void SetInteractionProgress(float interactProgress)
        {
            // Image.fillAmount runs from 0 to 1; Start and ShowInfo reset it to 0.
            _progression.fillAmount = interactProgress;
        }
    }
}
