/*
 * Interactable the player uses to settle vehicle damage. It stays non-interactive until Enable
 * supplies a cost and a callback; Enable then registers it with the vehicle damage reputation
 * manager, turns on its collider and exclamation marker and shows the cost in the prompt title.
 * Interacting adds the cost through the currency manager, sends a wreck notification, runs the
 * callback and then undoes what Enable turned on.
 */
using System;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.GUi.Notifications;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    public class CharacterLoanWaiting : Interactable
    {
        [SerializeField]
        private NotificationSender _vehicleWreckedNotification;
        [SerializeField]
        private MaterialEffect _materialEffect;
        [SerializeField]
        private BoxCollider _collider;
        [SerializeField]
        private ReputationIncomeDatabase _reputationIncomeDatabase;
        [SerializeField]
        private View _exclamation;
        
        private Action _onInteract;
        private int _parkingCost;

        /// <summary>
        /// Read from the database's vehicle damage entry on every access.
        /// </summary>
        public int ReputationSubtract => _reputationIncomeDatabase.VehicleDamageReputationData.Reputation;
        
        private void Awake ()
        {
            // Starts blocked so nothing can interact before Enable provides a cost and callback.
            InteractionDisabled = true;
        }

        public void Enable(Action onInteract, int parkingCost)
        {
            ServiceLocator.Get<IGlobalVehicleDamageReputationManager>().AddVehicleDamageReputation(this);
            
            _parkingCost = parkingCost;
            _onInteract = onInteract;
            
            _collider.enabled = true;
            InteractionDisabled = false;

            // With a cost of 150 the prompt reads "Pay For Damage 150$".
            GetInteractionData(InteractionType.Interact).Title = "Pay For Damage " + parkingCost.ToString() + "$";
            _exclamation.Enable();

        }

        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            // Other interaction types are ignored and leave the character enabled.
            if (interactionType is InteractionType.Interact)
            {
                Debug.Log(_parkingCost);
                ServiceLocator.Get<ICurrencyManager>().AddCurrency(_parkingCost);
                _vehicleWreckedNotification.Send("Vehicle wrecked ("+ _parkingCost.ToString() +"$)", true);
                // The callback runs before Disable, so at that point the character is still
                // registered and interactable.
                _onInteract?.Invoke();
                Disable();
                _exclamation.Disable();
            }
        }

        private void Disable()
        {
            
            ServiceLocator.Get<IGlobalVehicleDamageReputationManager>().RemoveVehicleDamageReputation(this);
            _materialEffect.DisableActiveEffect();
            
            _collider.enabled = false;
            InteractionDisabled = true;
        }
    }
}
