using RenvaVo.WieldableSystem;
using UnityEngine;
using UnityEngine.InputSystem;

namespace RenvaVo.InputSystem.Behaviours
{
    /// <summary>
    /// The use input of the character's hands: a press uses the held wieldable (Start), each frame it stays
    /// pressed holds it (Hold), and the release ends the use (End). Wieldables that take no use are skipped.
    /// </summary>
    public class FPSWieldableUseInput : CharacterInputBehaviour
    {
        [SerializeField]
        private InputActionReference _useInput;

        private IWieldablesController _wieldablesController;
        private IUseInputHandler _usedHandler;

        protected override void OnBehaviourEnabled(ICharacter character)
        {
            character.GetModule(out _wieldablesController);
        }

        protected override void OnInputEnabled()
        {
            InputHelper.RegisterStarted(_useInput, OnUseStarted);
        }

        protected override void OnInputDisabled()
        {
            InputHelper.UnregisterStarted(_useInput, OnUseStarted);
            EndUse();
        }

        private void OnUseStarted(InputAction.CallbackContext context)
        {
            EndUse();
            _usedHandler = _wieldablesController.ActiveWieldable as IUseInputHandler;
            _usedHandler?.Use(UsePhase.Start);
        }

        private void Update()
        {
            if (_usedHandler == null)
            {
                return;
            }

            if (_useInput.action.IsPressed() && ReferenceEquals(_usedHandler, _wieldablesController.ActiveWieldable))
            {
                _usedHandler.Use(UsePhase.Hold);
                return;
            }

            EndUse();
        }

        private void EndUse()
        {
            var handler = _usedHandler;
            _usedHandler = null;
            handler?.Use(UsePhase.End);
        }
    }
}
