/*
 * Exposes four spline points assigned in the inspector as a service. The delivery truck spawns at
 * SpawnPoint and drives to StorageEntryPoint, then leaves from StorageExitPoint toward BasePoint.
 */
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Delivery
{
    public class DeliveryPoints : MonoBehaviour, IDeliveryPoints, IGameService
    {
        [field: SerializeField]
        public SplinePoint SpawnPoint { get; private set; }
        
        [field: SerializeField]
        public SplinePoint StorageEntryPoint { get; private set; }

        [field: SerializeField]
        public SplinePoint StorageExitPoint { get; private set; }

        [field: SerializeField]
        public SplinePoint BasePoint { get; private set; }
    }
}
