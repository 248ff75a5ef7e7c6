/*
 * A collectable that, when collected, plays the pick-up sound, hands its item definition to the
 * character's ITrashCarry module to carry, and then removes itself from the scene.
 */
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.Weldable.Abilities;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrashSystem
{
    public class TrashPickUp : Interactable
    {
        [DataReferenceDetails(HasLabel = true, HasIcon = true)]
        [SerializeField] private DataIdReference<ItemDefinition> _itemDefinition;

        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            // Any other interaction type does nothing.
            if (!interactionType.IsCollect()) return;

            ServiceLocator.Get<IAudioManager>().PlayPickUpSound();
            character.GetModule<ITrashCarry>().StartCarry(_itemDefinition.Def);
            Destroy(gameObject);
        }
    }
}
