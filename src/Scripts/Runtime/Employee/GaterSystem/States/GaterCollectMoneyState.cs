/*
 * Runs the toll-collection loop at the exit gate with a private sub-state enum, advanced by
 * per-frame polling and movement callbacks. On entry the worker tries to open a closed gate;
 * otherwise it walks to the collect-money spot. While waiting there, each frame it looks for a
 * paying vehicle, walks to that vehicle's pay position, plays the collect animation and takes the
 * money after one second. When no vehicle pays, it opens a closed gate, or, once no vehicle is
 * leaving the parking, closes the gate or pauses.
 */
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GaterSystem.States
{
    public class GaterCollectMoneyState : GaterState
    {
        private static readonly int CollectMoney = Animator.StringToHash("CollectMoney");

        /// <summary>
        /// This is the vehicle chosen by TryGetPayVehicle. ReadyToPay is checked again on arrival
        /// and again before payment, because both happen later than the choice.
        /// </summary>
        private IGateVehicleUser _currentVehicle;
        /// <summary>
        /// Only WaitInBasicPosition does work in OnStateUpdate; the other values mark that a
        /// movement or wait callback is still pending.
        /// </summary>
        private State _state = State.None;
        protected override void OnStateEnter()
        {
            EnableAgent();
            // If the gate is usable and closed, this switches to GaterOpenGateState, which comes
            // back here after opening; otherwise the worker heads to the collect-money spot.
            if (!TryOpenGate())
            {
                _state = State.MoveToBasicPosition;
                TryStartMoveTo(Gate.GetGateCollectMoneyPosition(), OnArrivedInBasicPosition);
            }
        }

        protected override void OnStateUpdate()
        {
            switch (_state)
            {
                case State.None:
                    break;
                case State.MoveToBasicPosition:
                {
                    break;
                }

                case State.WaitInBasicPosition:
                {
                    if (Gate.TryGetPayVehicle(out _currentVehicle))
                    {
                        _state = State.MoveToVehicle;
                        TryStartMoveTo(_currentVehicle.GetPayPosition.position, OnArrivedInCollectMoneyPosition);
                    }
                    else
                    {
                        // With no vehicle to serve, a closed gate is opened first; TryCloseGate
                        // then handles an open gate when no vehicles are leaving.
                        if (TryOpenGate())
                        {
                            return;
                        }
                        TryCloseGate();
                    }

                    break;
                }

                case State.MoveToVehicle:
                {
                    break;
                }

                case State.CollectMoney:
                {
                    break;
                }
            }
        }
        
        private void OnArrivedInBasicPosition()
        {
            transform.rotation = Gate.GetGateCollectMoneyRotation();
            _state = State.WaitInBasicPosition;
        }
        
        private void OnArrivedInCollectMoneyPosition()
        {
            if (CheckCurrentVehicle())
            {
                _state = State.CollectMoney;
                transform.rotation = _currentVehicle.GetPayPosition.rotation;
                Animator.SetTrigger(CollectMoney);
                WaitTime(OnCollectMoney, 1f);
            }
            else if (ParkingElementsManager.AnyVehicleExitFromParking())
            {
                // The vehicle is gone or no longer ready; while other vehicles are still leaving,
                // the worker returns to the basic spot to wait for the next one.
                _state = State.MoveToBasicPosition;
                TryStartMoveTo(Gate.GetGateCollectMoneyPosition(), OnArrivedInBasicPosition);
            }
            else
            {
                SwitchState<GaterCloseGateState>();
            }
        }
        
        private void OnCollectMoney()
        {
            if (CheckCurrentVehicle())
            {
                _currentVehicle.GetMoney();
            }

            // After payment, the worker keeps serving while vehicles are leaving and reopens the
            // gate if it has closed; otherwise it closes the gate.
            if (ParkingElementsManager.AnyVehicleExitFromParking())
            {
                if (!TryOpenGate())
                {
                    TryStartMoveTo(Gate.GetGateCollectMoneyPosition(), OnArrivedInBasicPosition);
                }
            }
            else
            {
                SwitchState<GaterCloseGateState>();
            }
        }

        private bool CheckCurrentVehicle()
        {
            return _currentVehicle != null && _currentVehicle.ReadyToPay();
        }

        private bool CurrentVehicleInRange()
        {
            return _currentVehicle != null && transform.IsInRange(_currentVehicle.GetPayPosition.position, 0.5f);
        }

        private bool TryOpenGate()
        {
            if (Gate.CanStartUseByWorker(gameObject))
            {
                // Opening is chosen only when the gate is in the Close or Closed state; in any
                // other state this returns false.
                if (Gate.GetCurrentState() == FenceGateState.Close ||
                    Gate.GetCurrentState() == FenceGateState.Closed)
                {
                    SwitchState<GaterOpenGateState>();
                    return true;
                }
            }

            return false;
        }

        private bool TryCloseGate()
        {
            // Returns true whenever the gate is usable and no vehicle is leaving. It switches to
            // GaterCloseGateState if the gate is Open or Opened, and to GaterPauseState otherwise.
            if (Gate.CanStartUseByWorker(gameObject) &&
                ParkingElementsManager.AnyVehicleExitFromParking() == false)
            {
                if (Gate.GetCurrentState() == FenceGateState.Open ||
                    Gate.GetCurrentState() == FenceGateState.Opened)
                {
                    SwitchState<GaterCloseGateState>();
                }
                else
                {
                    SwitchState<GaterPauseState>();
                }

                return true;
            }

            return false;
        }

        protected override void OnStateExit()
        {
            // Reset so that a later entry starts from None instead of resuming an old sub-state.
            _state = State.None;
            DisableAgent();
        }

        private enum State
        {
            None,
            MoveToBasicPosition,
            WaitInBasicPosition,
            MoveToVehicle,
            CollectMoney,
        }
    }
}
