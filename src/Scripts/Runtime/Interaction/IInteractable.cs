/*
 * Contract for objects with interactions keyed by InteractionType: enable checks, hold duration,
 * interaction data, and OnInteract called with the acting character.
 */
using RenvaVo;
using System.Collections.Generic;
using RenvaVo.SydaRix.Code.Runtime.Input;

namespace _Project.Scripts.Runtime.Interaction
{
    public interface IInteractable
    {
        /// <summary>
        /// Both lists are returned as List objects, so callers can modify them in place.
        /// </summary>
        List<InteractionData> InteractionData { get; }
        List<InteractionType> InteractionTypes { get; }
        bool CanInteract(InteractionType interactionType);
        bool CheckInteractionEnabled(InteractionType interactionType);
        void SetInteractionEnabled(InteractionType interactionType);
        float GetHoldDuration(InteractionType interactionType);
        InteractionData GetInteractionData(InteractionType interactionType);
        void OnInteract(InteractionType interactionType, ICharacter character);
    }
}
