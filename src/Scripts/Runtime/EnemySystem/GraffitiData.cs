/*
 * Manages one graffiti spot. Draw marks it occupied, shows its view, picks a random decal material
 * and arms the interactable, which registers the graffiti's reputation. Cleaning through the
 * interactable calls back OnDisableInteractable, which hides the view and frees the spot.
 * Occupancy and decal index are saved; restoring an occupied spot repeats Draw's setup using the
 * saved decal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using View = _Project.Scripts.Runtime.GUi.Utilities.View;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class GraffitiData : MonoBehaviour, ISaveableComponent
    {
        [SerializeField] private int _officeIndex;
        [SerializeField] private Transform _moveToPoint;
        [SerializeField] private View _view;
        [SerializeField] private GraffitiInteractable _interactable;
        [SerializeField] private List<Material> _materials = new();
        [SerializeField] private DecalProjector _projector;
        private int _decalIndex;

        public bool IsOccupied { get; private set; }
        
        /// <summary>
        /// Read against the live office level each time, so only the spot whose index matches the
        /// current level is usable.
        /// </summary>
        public bool CanInteract => _officeIndex == ServiceLocator.Get<IParkingUpgradesManager>().GetOfficeLevel();

        public Vector3 Position => _moveToPoint.position;

        private void Awake()
        {
            // Subscribed in Awake and removed in OnDestroy, so upgrades reach this spot only while
            // it exists.
            ServiceLocator.Get<IParkingUpgradesManager>().OnParkingUpgrade += OnUpgradeParking;
        }

        public void Draw()
        {
            IsOccupied = true;
            _view.Enable();
            _interactable.Initialize(OnDisableInteractable);
            _decalIndex = UnityEngine.Random.Range(0, _materials.Count);
            _projector.material = _materials[_decalIndex];
        }

        private void OnUpgradeParking()
        {
            // A parking upgrade clears any graffiti on this spot, as cleaning it would, its
            // reputation entry with it.
            if (IsOccupied)
            {
                _interactable.OnInteract(InteractionType.Interact, null);
            }
        }

        private void OnDisableInteractable()
        {
            _view.Disable();
            IsOccupied = false;
        }

        private void OnDestroy()
        {
            ServiceLocator.Get<IParkingUpgradesManager>().OnParkingUpgrade -= OnUpgradeParking;
        }

        public void LoadMembers(object[] members)
        {
            // Members must come in the order SaveMembers writes them: occupancy first, decal index
            // second.
            IsOccupied = (bool)members[0];
            _decalIndex = (int)members[1];
            if (IsOccupied)
            {
                _view.Enable();
                // A saved index outside the material list, such as 4 when only 3 materials exist,
                // is replaced by a random valid one.
                if (_decalIndex < 0 || _decalIndex >= _materials.Count)
                {
                    _decalIndex = UnityEngine.Random.Range(0, _materials.Count);
                }
                _projector.material = _materials[_decalIndex];
                _interactable.Initialize(OnDisableInteractable);
            }
        }

        public object[] SaveMembers()
        {
            return new object[]
            {
                IsOccupied,
                _decalIndex
            };
        }
    }
}
