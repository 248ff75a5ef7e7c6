/*
 * Runs building mode. A definition becomes a preview that the first state to accept it moves each
 * frame and places on the place input. SetBuildable both starts and replaces the preview, and with
 * null ends building; OnPlaceInput and ForceStopBuilding both end in it. The escape callback,
 * hologram and the start and stop events follow the change between active and inactive, held in
 * _activeState.
 */
using System;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Building.Controllers.States;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using RenvaVo.InputSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

namespace _Project.Scripts.Runtime.Building.Controllers
{
    /// <summary>
    /// The character's building mode. A definition spawns a preview of its prefab, which the first placement
    /// state that takes it moves each frame from the character's view; the place input places it. After each
    /// piece, onPlaced is called and a new preview follows while the state goes on after placing and canContinue
    /// allows; otherwise, or on Escape, building stops.
    /// </summary>
    public class BuildingController : CharacterBehaviour, IBuildingController
    {
        [SerializeField]
        private InputActionReference _placeInput;

        [SerializeField]
        private DrawablePlacementState _drawablePlacement = new DrawablePlacementState();

        [SerializeField]
        private SocketPlacementState _socketPlacement = new SocketPlacementState();

        [SerializeField]
        private FreePlacementState _freePlacement = new FreePlacementState();

        private PlacementState _activeState;
        private BuildableDefinition _definition;
        private Action _onPlaced;
        private Func<bool> _canContinue;

        public bool IsBuildingActive => _activeState != null;

        public event UnityAction BuildingStarted;
        public event UnityAction BuildingStopped;
        public event UnityAction BuildingForceStopped;

        /// <summary>
        /// A new array on each use. Its order sets priority, since Array.Find takes the first state
        /// whose TrySetBuildable accepts the preview.
        /// </summary>
        private PlacementState[] States => new PlacementState[] { _drawablePlacement, _socketPlacement, _freePlacement };

        protected override void OnBehaviourEnabled()
        {
            foreach (var state in States)
            {
                state.Initialize(Character);
            }

            InputHelper.RegisterStarted(_placeInput, OnPlaceInput);
        }

        private void OnDestroy()
        {
            InputHelper.UnregisterStarted(_placeInput, OnPlaceInput);
        }

        public void SetBuildable(BuildableDefinition buildable, Action onPlaced, Func<bool> canContinue)
        {
            // Read before ClearPreview, which nulls _activeState and so makes IsBuildingActive
            // false.
            bool wasActive = IsBuildingActive;
            ClearPreview();
            if (buildable == null)
            {
                StopBuilding(wasActive);
                return;
            }

            Buildable preview = Instantiate(buildable.Prefab, Character.transform.position, Character.transform.rotation);
            preview.OnCreated(false);
            _activeState = Array.Find(States, state => state.TrySetBuildable(preview));
            if (_activeState == null)
            {
                // No state accepts this kind of piece, so the preview is dropped and building ends
                // as if null had been passed.
                Destroy(preview.gameObject);
                StopBuilding(wasActive);
                return;
            }

            _definition = buildable;
            _onPlaced = onPlaced;
            _canContinue = canContinue;
            var holograms = ServiceLocator.Get<IBuildableHologramManager>();
            holograms?.DisableHologram();
            holograms?.EnableHologram(buildable, Character.transform);
            // Only the change from inactive pushes the escape callback and raises BuildingStarted,
            // so replacing or continuing a piece does not stack callbacks.
            if (!wasActive)
            {
                InputManager.PushEscapeCallback(ForceStopBuilding);
                BuildingStarted?.Invoke();
            }
        }

        private void Update()
        {
            // The rotation offset is always 0 here, so pieces take the socket's or surface's own
            // rotation.
            _activeState?.UpdatePlacement(0f);
        }

        private void OnPlaceInput(InputAction.CallbackContext context)
        {
            PlacementState state = _activeState;
            if (state == null || !state.TryPlaceActiveBuildable())
            {
                return;
            }

            // Detaches the placed piece from its state; otherwise the SetBuildable below would
            // reach it through ClearPreview and destroy it.
            state.TrySetBuildable(null);
            _onPlaced?.Invoke();
            if (state.ContinueBuildingOnPlaced && _canContinue != null && _canContinue())
            {
                // Building is still active here, so only a new preview of the same definition is
                // spawned, with no second BuildingStarted.
                SetBuildable(_definition, _onPlaced, _canContinue);
            }
            else
            {
                SetBuildable(null, null, null);
            }
        }

        private void ForceStopBuilding()
        {
            SetBuildable(null, null, null);
            // Escape therefore raises BuildingStopped first, then BuildingForceStopped.
            BuildingForceStopped?.Invoke();
        }

        private void ClearPreview()
        {
            if (_activeState == null)
            {
                return;
            }

            if (_activeState.Buildable != null)
            {
                Destroy(_activeState.Buildable.gameObject);
            }

            _activeState.TrySetBuildable(null);
            _activeState = null;
        }

        private void StopBuilding(bool wasActive)
        {
            _definition = null;
            _onPlaced = null;
            _canContinue = null;
            // The callbacks are cleared in every case. The hologram, escape callback and
            // BuildingStopped are undone only when building was active, matching what SetBuildable
            // set up.
            if (!wasActive)
            {
                return;
            }

            ServiceLocator.Get<IBuildableHologramManager>()?.DisableHologram();
            InputManager.PopEscapeCallback(ForceStopBuilding);
            BuildingStopped?.Invoke();
        }
    }
}
