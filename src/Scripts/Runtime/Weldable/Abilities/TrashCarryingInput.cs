/*
 * Input behaviour that calls the character's ITrashCarry.DropCarriedObjects each time the
 * configured action starts. The handler is registered only while input is enabled.
 */
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.InputSystem.Behaviours;
using UnityEngine;
using UnityEngine.InputSystem;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class TrashCarryingInput : CharacterInputBehaviour
    {
        [SerializeField] private InputActionReference _inputActionReference;

        private ITrashCarry _trashCarry;
        
        protected override void OnBehaviourEnabled(ICharacter character)
        {
            // Resolved when the behaviour is enabled; OnDrop relies on the character providing an
            // ITrashCarry module.
            character.GetModule(out _trashCarry);
        }

        protected override void OnInputEnabled()
        {
            InputHelper.RegisterStarted(_inputActionReference, OnDrop);
        }
        
        protected override void OnInputDisabled()
        {
            // Unregistered with the same handler that was registered, so disabled input triggers
            // no drops.
            InputHelper.UnregisterStarted(_inputActionReference, OnDrop);
        }

        private void OnDrop(InputAction.CallbackContext callbackContext)
        {
            _trashCarry.DropCarriedObjects();
        }
    }
}
