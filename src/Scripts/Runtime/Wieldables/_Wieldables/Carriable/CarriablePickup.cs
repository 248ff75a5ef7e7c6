/*
 * Scene pickup for a carriable item. A collect-type interaction passes the referenced definition
 * to the character's carriable handler, and the pickup object is destroyed only when that handler
 * accepts it.
 */
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.Wieldables.Managers;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using RenvaVo.WieldableSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Wieldables._Wieldables.Carriable
{
    public class CarriablePickup : Interactable, IInteractable
    {
        [Tooltip("The corresponding carriable definition.")]
        [SerializeField, DataReferenceDetails(HasNullElement = false, HasAssetReference = true)] 
        private DataIdReference<CarriableDefinition> m_Definition;

       
        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            // The checks short-circuit, so a failed module lookup or a refused carry leaves the
            // pickup in the scene.
            if (InteractionTypeUtils.IsCollect(interactionType) && character.TryGetModule(out IWieldableCarriableHandler carriableHandler) && carriableHandler.TryCarryObject(m_Definition))
                Destroy(gameObject);

        }
    }
}
