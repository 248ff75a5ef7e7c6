/*
 * Serializable inspector data for one interaction: its type, hold duration, title and description,
 * plus a runtime enabled flag that starts true.
 */
using System;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;

namespace _Project.Scripts.Runtime.Interaction
{
    [Serializable]
    public class InteractionData
    {
        [SerializeField] private InteractionType _interactionType;
        [SerializeField] private float _holdDuration;
        [SerializeField] private string _interactTitle;
        [SerializeField, Multiline] private string _interactDescription;
        
        public event Action<string> DescriptionChanged;
        
        public string Title
        {
            get => _interactTitle;
            set => _interactTitle = value;
        }
        
        public string Description
        {
            get => _interactDescription;
            // Only the description setter raises DescriptionChanged, passing the new text, and it
            // fires even when the value is unchanged; setting Title raises nothing.
            set
            {
                _interactDescription = value;
                DescriptionChanged?.Invoke(_interactDescription);
            }
        }

        public InteractionType InteractionType => _interactionType;
        public float HoldDuration => _holdDuration;
        public bool InteractionEnabled { get; set; } = true;
    }
}
