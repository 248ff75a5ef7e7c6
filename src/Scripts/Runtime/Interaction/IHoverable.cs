/*
 * Contract for hoverable objects: hover start and end calls for a character, a list of
 * interactables, and a lookup of one interactable by InteractionType.
 */
using RenvaVo;
using System.Collections.Generic;
using RenvaVo.SydaRix.Code.Runtime.Input;

namespace _Project.Scripts.Runtime.Interaction
{
    public interface IHoverable
    {
        List<IInteractable> Interactable { get; }
        void OnHoverStart(ICharacter character);
        bool TryGetInteractableByType(InteractionType type, out IInteractable interactable);
        void OnHoverEnd(ICharacter character);
    }
}
