/*
 * Tracks which hoverable the character's view ray hits and turns interact and collect presses into
 * timed holds on it. Update runs UpdateHover before UpdateInteraction, so a hover change ends a
 * hold before any time is added. One hold runs at a time. TryStartHold begins it, UpdateHold
 * reports progress and runs OnInteract on completion, and StopHold clears it and reports zero
 * progress.
 */
using System;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.InputSystem.Behaviours;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;
using UnityEngine.InputSystem;

namespace _Project.Scripts.Runtime.Interaction
{
    /// <summary>
    /// Casts a ray from the character's view each frame to find the hoverable in front of it, and
    /// runs the interact and collect inputs on it: a press held for the interaction's hold duration
    /// calls OnInteract once. It works only while the character's interaction input is enabled; the
    /// inputs are registered with the InputManager, so its active context can turn them off.
    /// </summary>
    public class InteractionHandler : CharacterInputBehaviour, IInteractionHandler
    {
        [SerializeField] private InputActionReference _interactInput;
        [SerializeField] private InputActionReference _collectInput;
        [SerializeField] private float _interactionDistance;
        [SerializeField] private LayerMask _interactionMask;

        private ICharacter _character;
        private bool _interactionEnabled;
        private HoverInfo _hoverInfo = HoverInfo.Default;
        /// <summary>
        /// Kept after StopHold so the zero-progress event can still name the type.
        /// </summary>
        private InteractionType _heldType;
        private IInteractable _heldInteractable;
        private float _heldTime;

        public HoverInfo HoverInfo => _hoverInfo;

        public event Action<HoverInfo> HoverInfoChanged;
        public event Action<float, InteractionType> InteractProgressChanged;
        public event Action<bool> InteractionEnabledChanged;

        protected override void OnBehaviourEnabled(ICharacter character)
        {
            _character = character;
        }

        protected override void OnInputEnabled()
        {
            InputHelper.RegisterStarted(_interactInput, OnInteractStarted);
            InputHelper.RegisterStarted(_collectInput, OnCollectStarted);
            _interactionEnabled = true;
            InteractionEnabledChanged?.Invoke(true);
        }

        protected override void OnInputDisabled()
        {
            InputHelper.UnregisterStarted(_interactInput, OnInteractStarted);
            InputHelper.UnregisterStarted(_collectInput, OnCollectStarted);
            _interactionEnabled = false;
            // Disabling input also cancels a running hold.
            StopHold();
            InteractionEnabledChanged?.Invoke(false);
        }

        private void Update()
        {
            if (!_interactionEnabled || _character == null)
            {
                return;
            }

            UpdateHover();
            UpdateInteraction();
        }

        private void UpdateHover()
        {
            var hoverInfo = HoverInfo.Default;
            var view = _character.ViewTransform;

            // Trigger colliders are hit here, and the hoverable is looked up from the hit collider
            // upward through its parents.
            if (Physics.Raycast(new Ray(view.position, view.forward), out var hit, _interactionDistance, _interactionMask,
                    QueryTriggerInteraction.Collide))
            {
                var hoverable = hit.collider.GetComponentInParent<IHoverable>();
                if (hoverable != null)
                {
                    hoverInfo = new HoverInfo(hit.collider, hoverable);
                }
            }

            // Nothing changes while both the collider and the hoverable match. A different
            // collider of the same hoverable still counts as a change, which cancels the hold and
            // ends and restarts its hover.
            if (hoverInfo.Collider == _hoverInfo.Collider && hoverInfo.Hoverable == _hoverInfo.Hoverable)
            {
                return;
            }

            StopHold();
            // IsAlive skips OnHoverEnd for a hoverable whose Unity object was destroyed.
            if (IsAlive(_hoverInfo.Hoverable))
            {
                _hoverInfo.Hoverable.OnHoverEnd(_character);
            }

            _hoverInfo = hoverInfo;
            _hoverInfo.Hoverable?.OnHoverStart(_character);
            HoverInfoChanged?.Invoke(_hoverInfo);
        }

        /// <summary>
        /// A hold starts when its input is pressed, and ends when the input is released, when the
        /// hover changes, or when the hold duration is reached and the interaction runs.
        /// </summary>
        private void UpdateInteraction()
        {
            if (_heldInteractable == null)
            {
                return;
            }

            // Only the input of the held type is checked, so pressing the other input does not
            // keep the hold going.
            if (!GetInput(_heldType).action.IsPressed())
            {
                StopHold();
                return;
            }

            _heldTime += Time.deltaTime;
            UpdateHold();
        }

        private void OnInteractStarted(InputAction.CallbackContext context)
        {
            TryStartHold(InteractionType.Interact);
        }

        private void OnCollectStarted(InputAction.CallbackContext context)
        {
            TryStartHold(InteractionType.Collect);
        }

        private void TryStartHold(InteractionType interactionType)
        {
            // A press while a hold is running is ignored, so the other input cannot start a second
            // hold.
            if (!_interactionEnabled || _character == null || _heldInteractable != null
                || !TryGetInteractable(interactionType, out var interactable))
            {
                return;
            }

            _heldInteractable = interactable;
            _heldType = interactionType;
            _heldTime = 0f;
            // Checked at once, so an interaction with no hold duration runs on the press itself.
            UpdateHold();
        }

        private void UpdateHold()
        {
            // The duration is read every frame. With 2 s, holding for 0.5 s gives progress 0.25;
            // at 2 s or more it clamps to 1 and the interaction runs. A duration of 0 or less
            // gives 1 at once.
            float holdDuration = _heldInteractable.GetHoldDuration(_heldType);
            float progress = holdDuration > 0f ? Mathf.Clamp01(_heldTime / holdDuration) : 1f;

            if (progress < 1f)
            {
                InteractProgressChanged?.Invoke(progress, _heldType);
                return;
            }

            // Copied because StopHold clears the fields. Listeners see progress 0 before
            // OnInteract runs, and clearing the hold keeps OnInteract to one call per hold.
            var interactable = _heldInteractable;
            var interactionType = _heldType;
            StopHold();
            interactable.OnInteract(interactionType, _character);
        }

        private InputActionReference GetInput(InteractionType interactionType)
        {
            // Any type other than Collect maps to the interact input.
            return interactionType == InteractionType.Collect ? _collectInput : _interactInput;
        }

        private bool TryGetInteractable(InteractionType interactionType, out IInteractable interactable)
        {
            interactable = null;
            var hoverable = _hoverInfo.Hoverable;

            // The hovered object must offer an interactable for the type, and that interactable
            // must both allow the interaction and have it enabled.
            return hoverable != null
                   && hoverable.TryGetInteractableByType(interactionType, out interactable)
                   && interactable.CanInteract(interactionType)
                   && interactable.CheckInteractionEnabled(interactionType);
        }

        private static bool IsAlive(IHoverable hoverable)
        {
            // A destroyed Unity object converts to false even though the reference is not null;
            // other implementations need only a null check.
            return hoverable is UnityEngine.Object unityObject ? unityObject : hoverable != null;
        }

        private void StopHold()
        {
            // With no hold there is nothing to reset, so no zero-progress event is sent.
            if (_heldInteractable == null)
            {
                return;
            }

            _heldInteractable = null;
            _heldTime = 0f;
            InteractProgressChanged?.Invoke(0f, _heldType);
        }
    }
}
