/*
 * Interactable that ties a graffiti's reputation to its presence. Initialize registers the
 * reputation and stores the clean-up callback. An Interact action runs that callback and then
 * unregisters the reputation. Other interaction types are ignored.
 */
using System;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using RenvaVo.UISystem;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class GraffitiInteractable : Interactable
    {
        [SerializeField] private GraffitiReputation _reputationData;
        private Action _onInteract;
        
        public void Initialize(Action onInteract)
        {
            _reputationData.Enable();
            _onInteract = onInteract;
        }

        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            if (interactionType == InteractionType.Interact)
            {
                _onInteract?.Invoke();
                _reputationData.Disable();
            }
        }
    }
}
