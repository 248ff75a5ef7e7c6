/*
 * Subscribes a road-status handler to the child trash zone's count changes in Awake and runs it
 * once in Start.
 */
using _Project.Scripts.Runtime.TrashSystem;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.ParkingSystem
{
    public class ParkingRoad : MonoBehaviour
    {
        private TrashZone _trashZone;

        private void Awake()
        {
            _trashZone = GetComponentInChildren<TrashZone>();
            // This subscription relies on a TrashZone existing among this object's children.
            _trashZone.OnUpdateTrashCount += OnUpdateRoadStatus;
        }

        private void Start()
        {
            OnUpdateRoadStatus();
        }

        private void OnUpdateRoadStatus()
        {
        }
    }
}
