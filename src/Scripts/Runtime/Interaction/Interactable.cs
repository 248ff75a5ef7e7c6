/*
 * Base MonoBehaviour for objects the player can interact with. A serialized list of
 * InteractionData entries, one per supported interaction type, answers every query by looking up
 * the first entry with the requested type. Subclasses implement OnInteract.
 */
using System.Collections.Generic;
using System.Linq;
using RenvaVo;
using UnityEngine;
using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;

namespace _Project.Scripts.Runtime.Interaction
{
    public abstract class Interactable : MonoBehaviour, IInteractable
    {
        [SerializeField] protected List<InteractionData> _interactionData;

        private List<InteractionType> _interactionTypes;

        public bool InteractionDisabled { get; set; }
        
        public List<InteractionData> InteractionData => _interactionData;
        
        /// <summary>
        /// Builds a new list on each read, in the order of the serialized entries, duplicates
        /// included.
        /// </summary>
        public List<InteractionType> InteractionTypes => _interactionData.Select(x => x.InteractionType).ToList();

        /// <summary>
        /// True when the object is not disabled as a whole and has an entry for the type; the
        /// entry's own InteractionEnabled flag is not checked here.
        /// </summary>
        public bool CanInteract(InteractionType interactionType) => !InteractionDisabled && _interactionData.Any(x => x.InteractionType == interactionType);


        public bool CheckInteractionEnabled(InteractionType interactionType)
        {
            return GetInteractionData(interactionType).InteractionEnabled;
        }

        public void SetInteractionEnabled(InteractionType interactionType)
        {
            GetInteractionData(interactionType).InteractionEnabled = true;
        }

        public void SetInteractionDisabled(InteractionType interactionType)
        {
            GetInteractionData(interactionType).InteractionEnabled = false;
        }

        public float GetHoldDuration(InteractionType interactionType)
        {
            return GetInteractionData(interactionType).HoldDuration;
        }

        /// <summary>
        /// Returns null for a type with no entry, so the getters and setters above expect the type
        /// to be present.
        /// </summary>
        public InteractionData GetInteractionData(InteractionType interactionType)
        {
            return _interactionData.FirstOrDefault(x => x.InteractionType == interactionType);
        }

        public abstract void OnInteract(InteractionType interactionType, ICharacter character);
    }
}
