/*
 * Shows a pay prompt: Enable stores a callback, titles the Interact action with the price and
 * activates the object, and interacting then runs that callback.
 */
using System;
using _Project.Scripts.Runtime.Interaction;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    public class RoadPayingInteractable: Interactable
    {
        [SerializeField] private string damagedVehicleTitle="Pay For Damage";
        [SerializeField] private string normalVehicleTitle="Pickup For Parking";
        private Action _onInteract;
        
        public void Enable(Action onInteract, int price=0)
        {
            // Each call replaces the previous callback.
            _onInteract = onInteract;

            // A negative price picks the damage title, so with the default titles -30 gives "Pay
            // For Damage -30$". Zero or more uses the parking title, as in "Pickup For Parking 0$"
            // for the default price.
            var title = price < 0 
                ? damagedVehicleTitle + " "+price+"$"
                : normalVehicleTitle +" "+price+"$";

            GetInteractionData(InteractionType.Interact).Title = title;
            gameObject.SetActive(true);
        }

        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            if (interactionType == InteractionType.Interact)
            {
                _onInteract?.Invoke();
            }
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

    }
}
