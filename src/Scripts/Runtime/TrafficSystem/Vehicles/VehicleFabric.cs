/*
 * An asset that holds the list of vehicle prefabs. It instantiates either a random one or one
 * matched by its Index, and it destroys a given vehicle's GameObject.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Project.Scripts.Runtime.TrafficSystem.Vehicles
{
    [CreateAssetMenu(menuName = "Configs/Utils/VehicleFabric", fileName = "VehicleFabric")]
    public class VehicleFabric : ScriptableObject
    {
        [SerializeField] private List<VehicleElement> _vehicles;

        public VehicleElement SpawnRandomVehicle()
        {
            return Instantiate(_vehicles[Random.Range(0, _vehicles.Count)]);
        }

        public VehicleElement SpawnVehicleByIndex(int index)
        {
            // The first prefab whose Index matches is used. If none matches, the first prefab in
            // the list is used instead, so an empty list throws.
            var element = _vehicles.FirstOrDefault(x => x.Index == index);

            if (element == null)
            {
                element = _vehicles.First();
            }
            
            return Instantiate(element);
        }

        public void DestroyVehicle(VehicleElement vehicleElement)
        {
            Destroy(vehicleElement.gameObject);
        }
    }
}
