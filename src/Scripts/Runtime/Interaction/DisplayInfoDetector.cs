/*
 * Each fixed update casts a ray from the view transform along its forward axis, but only while
 * building is inactive, and looks for a DisplayInfoCollider on whatever it hits, counting trigger
 * colliders too. It raises OnStartInspect with that collider's data when the target changes or its
 * info was flagged modified. It raises OnStopInspect once nothing valid is hit. The detection step
 * is registered with UpdateManager on enable and removed on destroy.
 */
using System;
using _Project.Scripts.Runtime.Building.Controllers;
using _Project.Scripts.Runtime.ParkingSystem;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Interaction
{
    public class DisplayInfoDetector : CharacterBehaviour, IDisplayInfoDetector
    {
        [SerializeField] private Transform _view;
        [SerializeField] private float _rayCastDistance;
        [SerializeField] private LayerMask _layerMasks;
        private RaycastHit _raycastHit;
        private bool _isActive;
        private DisplayInfoCollider _currentCollider;
        private IBuildingController _buildingController;
        
        public event Action<DisplayInfoData> OnStartInspect;
        public event Action OnStopInspect;

        protected override void OnBehaviourEnabled()
        {
            base.OnBehaviourEnabled();
            TryGetModule(out _buildingController);
            UpdateManager.AddFixedUpdate(UpdateDetection);
        }

        private void UpdateDetection()
        {
            Ray ray = new Ray(_view.position, _view.forward);
            if (!_buildingController.IsBuildingActive && Physics.Raycast(ray, out _raycastHit, _rayCastDistance, _layerMasks,
                    QueryTriggerInteraction.Collide))
            {
                if (_raycastHit.collider && 
                    _raycastHit.collider.TryGetComponent<DisplayInfoCollider>(out DisplayInfoCollider displayInfoCollider))
                {
                    // Fires only for a new target or a flagged one, and clearing InfoModified
                    // afterwards stops the event repeating every step while aimed at an unchanged
                    // collider.
                    if (_currentCollider == null || displayInfoCollider != _currentCollider || displayInfoCollider.InfoModified)
                    {
                        _isActive = true;
                        OnStartInspect?.Invoke(displayInfoCollider.GetData());
                        displayInfoCollider.InfoModified = false;
                    }

                    _currentCollider = displayInfoCollider;
                    return;
                }
            }

            // Unity's null check treats a destroyed collider as null, so _isActive still lets a
            // stop fire then; resetting both makes later misses skip this block.
            if (_currentCollider || (_isActive && _currentCollider == null))
            {
                _isActive = false;
                OnStopInspect?.Invoke();
                _currentCollider = null;
            }
        }

        private void OnDestroy()
        {
            UpdateManager.RemoveFixedUpdate(UpdateDetection);
        }
    }
}
