/*
 * Links a collider object back to its VehicleElement and switches its material effect, where true
 * enables the default effect and false disables whichever effect is active.
 */
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils
{
    public class VehicleCollider : MonoBehaviour
    {
        [SerializeField] private VehicleElement _vehicleElement;
        public VehicleElement Vehicle => _vehicleElement;

        [SerializeField] private MaterialEffect _materialEffect;

        public void SetEffect(bool value)
        {
            if (value)
            {
                _materialEffect.EnableDefaultEffect();
                return;
            }

            _materialEffect.DisableActiveEffect();
        }
    }
}
