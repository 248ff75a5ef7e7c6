/*
 * Wieldable that highlights the vehicle under the screen center while equipped and destroys it on
 * use. Equipping registers FindVehicles with the UpdateManager so it runs each update, and
 * holstering unregisters it and clears any highlight. The single highlighted VehicleCollider is
 * the state shared between the per-update search and Use, which hands that collider's vehicle to
 * the parking elements manager.
 */
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using RenvaVo.InputSystem;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using RenvaVo.WieldableSystem;
using RenvaVo.WieldableSystem.Effects;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class WeldableRayGun : Wieldable, IWeldableAutoClose, IUseInputHandler
    {
        [SerializeField]
        private LayerMask _findableLayers;
        [SerializeField]
        private EffectCollection _attackEffect;

        private VehicleCollider _vehicleCollider;
        private Vector3 _screenCenter;

        private const float RayDistance = 100f;

        public UnityAction OnAutoClose { get; set; }
        public ActionBlockHandler UseBlocker { get; } = new();

        private void Start()
        {
            // The screen center is computed once at start and used as the on-screen origin of the
            // ray.
            _screenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }

        public override void OnEquip()
        {
            base.OnEquip();

            UpdateManager.AddUpdate(FindVehicles);
        }

        public override void OnHolster(float holsterSpeed)
        {
            base.OnHolster(holsterSpeed);
            
            if (_vehicleCollider != null)
            {
                _vehicleCollider.SetEffect(false);
                _vehicleCollider = null;
            }
            
            UpdateManager.RemoveUpdate(FindVehicles);
        }

        private void FindVehicles()
        {
            var ray = UnityEngine.Camera.main.ScreenPointToRay(_screenCenter);

            // The ray reaches 100 units and only hits colliders on _findableLayers.
            if (Physics.Raycast(ray, out var hit, RayDistance, _findableLayers))
            {
                if (hit.collider.TryGetComponent(out VehicleCollider vehicleCollider))
                {
                    // Switching targets turns off the old highlight before lighting the new one,
                    // so only one vehicle is highlighted at a time.
                    if (_vehicleCollider != null && _vehicleCollider != vehicleCollider)
                        _vehicleCollider.SetEffect(false);
                    _vehicleCollider = vehicleCollider;
                    _vehicleCollider.SetEffect(true);
                    return;
                }
            }

            // A miss, or a hit on something without a VehicleCollider, clears the highlight.
            if (_vehicleCollider != null)
            {
                _vehicleCollider.SetEffect(false);
                _vehicleCollider = null;
            }
        }
        
        public void Use(UsePhase usePhase)
        {
            // The End and Hold phases are ignored, and so is any use while the item is still
            // equipping or is not visible.
            if(usePhase is UsePhase.End or UsePhase.Hold) return;
            if(IsEquipping() || !IsVisible) return;
            
            if (_vehicleCollider != null)
            {
                // The highlight is switched off before the vehicle is handed over for destruction.
                _vehicleCollider.SetEffect(false);
                _attackEffect.PlayEffects(this);
                ServiceLocator.Get<IParkingElementsManager>().DestroyVehicle(_vehicleCollider.Vehicle);
            }
        }
    }
}
