/*
 * Base for the gate operator states. It resolves the exit-gate and parking-manager services from
 * the ServiceLocator in Awake, after the base worker setup, and holds the shared GaterStatesData
 * that the owning Gater injects.
 */
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.Employee.States;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GaterSystem.States
{
    public abstract class GaterState : WorkerState
    {
        protected IFenceGateExitWorkerInteract Gate { get; private set; }
        protected IParkingElementsManager ParkingElementsManager { get; private set; }
        protected GaterStatesData StatesData { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            
            ParkingElementsManager = ServiceLocator.Get<IParkingElementsManager>();
            Gate = ServiceLocator.Get<IFenceGateExitWorkerInteract>();
        }

        /// <summary>
        /// Called from Gater.Awake so that every gate state holds the same data object.
        /// </summary>
        public void SetGaterStateData(GaterStatesData data)
        {
            StatesData = data;
        }
    }
}
