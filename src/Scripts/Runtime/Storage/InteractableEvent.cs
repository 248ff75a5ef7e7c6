/*
 * Passes interaction on to listeners set up in the Unity inspector: OnInteract invokes
 * OnInteractEvent only for InteractionType.Interact and ignores every other interaction type.
 */
using _Project.Scripts.Runtime.Interaction;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Storage
{
    public class InteractableEvent : Interactable
    {
        public UnityEvent OnInteractEvent;

        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            if (interactionType == InteractionType.Interact)
            {
                OnInteractEvent?.Invoke();
            }
        }
    }
}
