/*
 * Base for the guard states. It resolves the parking open points service in Awake and holds the
 * GuardStatesData that Guard injects, so the patrol and defeat states share one object.
 */
using _Project.Scripts.Runtime.Employee.States;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GuardsSystem.States
{
    public abstract class GuardState : WorkerState
    {
        protected IParkingOpenPoints ParkingOpenPoints { get; private set; }
        protected GuardStatesData StatesData { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            ParkingOpenPoints = ServiceLocator.Get<IParkingOpenPoints>();
        }

        public void SetGuardStateData(GuardStatesData data)
        {
            StatesData = data;
        }
    }
}
