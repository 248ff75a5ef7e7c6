/*
 * Walks the guard back and forth between the start and end points of the last parking points,
 * enabling recognition on entry and stopping movement on exit.
 */
using _Project.Scripts.Runtime.ParkingSystem;

namespace _Project.Scripts.Runtime.Employee.GuardsSystem.States
{
    public class GuardPatrolState : GuardState
    {
        private ParkingPoint _parkingPoints;
        private UnityEngine.Vector3 _destination;
        private bool _isReturning;

        protected override void OnStateEnter()
        {
            StatesData.Trigger.Enable();
            EnableAgent();

            ToggleDestination();
        }

        protected override void OnStateUpdate()
        {
        }

        private void ToggleDestination()
        {
            // The points are fetched again on every leg. The first leg goes to StartPoint because
            // _isReturning starts out false.
            _parkingPoints = ParkingOpenPoints.GetLastParkingPoints();
            _destination = _isReturning ? _parkingPoints.EndPoint.position : _parkingPoints.StartPoint.position;

            _isReturning = !_isReturning;
            TryStartMoveTo(_destination, ToggleDestination);
        }

        protected override void OnStateExit()
        {
            StopMovement();
        }
    }
}
