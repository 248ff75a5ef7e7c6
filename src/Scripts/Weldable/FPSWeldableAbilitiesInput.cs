/*
 * Toggles weldable ability inspection from an input action. On enable it fetches the character's
 * abilities manager; while input is enabled its started callback is registered, and each press
 * starts inspection if none is active, otherwise stops it.
 */
using _Project.Scripts.Runtime.Weldable;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.InputSystem.Behaviours;
using UnityEngine;
using UnityEngine.InputSystem;

namespace _Project.Scripts.Weldable
{
    public class FPSWeldableAbilitiesInput : CharacterInputBehaviour
    {
        [SerializeField]
        private InputActionReference _weldableAbilitiesInput;

        private IWeldableAbilitiesManager _abilitiesManager;
        
        protected override void OnBehaviourEnabled(ICharacter character)
        {
            character.GetModule(out _abilitiesManager);
        }

        protected override void OnInputEnabled()
        {
            InputHelper.RegisterStarted(_weldableAbilitiesInput, OnAbilitiesAction);
        }

        protected override void OnInputDisabled()
        {
            // Removing the same method group detaches the handler added in OnInputEnabled.
            InputHelper.UnregisterStarted(_weldableAbilitiesInput, OnAbilitiesAction);
        }

        private void OnAbilitiesAction(InputAction.CallbackContext context)
        {
            if (_abilitiesManager.InspectionActive == false)
            {
                _abilitiesManager.TryStartInspection();
                return;
            }
            _abilitiesManager.TryStopInspection();
        }
    }
}
