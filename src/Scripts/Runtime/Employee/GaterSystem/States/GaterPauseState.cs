/*
 * Keeps the gate operator seated at the pause spot given by Gater.Hire until a vehicle is leaving
 * the parking and this worker can use the gate, then switches to GaterOpenGateState. On entry the
 * worker walks to the spot unless it is already within 0.5 units. Arrival snaps the transform to
 * the spot and sets the sitting animation flag, which exit clears.
 */
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GaterSystem.States
{
    public class GaterPauseState : GaterState
    {
        private static readonly int IsSittingAttribute = Animator.StringToHash("IsSitting");
        
        /// <summary>
        /// Must be set through SetGatePausePosition before the state is entered, because entry
        /// reads its position without a null check.
        /// </summary>
        private Transform _pausePosition;

        public void SetGatePausePosition(Transform position)
        {
            _pausePosition = position;
        }
        
        protected override void OnStateEnter()
        {
            MoveToPausePosition();
        }
        
        private void MoveToPausePosition()
        {
            if (transform.IsInRange(_pausePosition.position, 0.5f))
            {
                Sit();
                return;
            }

            EnableAgent();
            TryStartMoveTo(_pausePosition.position, Sit);
        }

        protected void Sit()
        {
            // Sitting happens with navigation turned off, and position and rotation are copied
            // straight from the seat transform.
            DisableAgent();
            transform.position = _pausePosition.position;
            transform.rotation = _pausePosition.rotation;
            Animator.SetBool(IsSittingAttribute, true);
        }

        protected override void OnStateUpdate()
        {
            // Checked every frame, so the state leaves as soon as both conditions hold.
            if (ParkingElementsManager.AnyVehicleExitFromParking() && Gate.CanStartUseByWorker(gameObject))
            {
                SwitchState<GaterOpenGateState>();
            }
        }
        
        private void TempUpdate()
        {
            if (!Gate.CanStartUseByWorker(gameObject))
            {
                return;
            }
            
            bool anyVehicle = ParkingElementsManager.AnyVehicleExitFromParking();
            bool isClosed = Gate.GetCurrentState() == FenceGateState.Close 
                            || Gate.GetCurrentState() == FenceGateState.Closed;

            if (anyVehicle && isClosed)
            {
                Gate.OpenByWorker();
            }
            else if(!anyVehicle && !isClosed)
            {
                Gate.CloseByWorker();
            }

            if (Gate.TryGetPayVehicle(out IGateVehicleUser vehicle))
            {
                vehicle.GetMoney();
            }
        }

        protected override void OnStateExit()
        {
            Animator.SetBool(IsSittingAttribute, false);
        }
    }
}
