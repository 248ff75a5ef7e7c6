using RenvaVo.InputSystem;
using RenvaVo.InputSystem.Behaviours;
using RenvaVo.SydaRix.Code.Runtime.Character;
using UnityEngine;
using UnityEngine.InputSystem;

namespace RenvaVo
{
    /// <summary>
    /// The character's body: it stands at its default height and crouches, at the crouch height, while the
    /// crouch input is held.
    /// </summary>
    public class CharacterMotor : CharacterInputBehaviour, ICharacterMotor, IMovementController
    {
        [SerializeField]
        private InputActionReference _crouchInput;

        [SerializeField]
        private float _defaultHeight = 1.8f;

        [SerializeField]
        private float _crouchHeight = 1f;

        public MovementStateType ActiveState { get; private set; } = MovementStateType.Idle;

        public float Height => ActiveState == MovementStateType.Crouch ? _crouchHeight : _defaultHeight;

        public float DefaultHeight => _defaultHeight;

        protected override void OnInputEnabled()
        {
            InputHelper.RegisterStarted(_crouchInput, OnCrouchStarted);
        }

        protected override void OnInputDisabled()
        {
            InputHelper.UnregisterStarted(_crouchInput, OnCrouchStarted);
            ActiveState = MovementStateType.Idle;
        }

        private void OnCrouchStarted(InputAction.CallbackContext context)
        {
            ActiveState = MovementStateType.Crouch;
        }

        private void Update()
        {
            if (ActiveState == MovementStateType.Crouch && !_crouchInput.action.IsPressed())
            {
                ActiveState = MovementStateType.Idle;
            }
        }
    }
}
