/*
 * Holds a car at a paid exit gate until its fee is settled and the gate service lets it through.
 * On entry, a fee of zero or an instant gate pass marks the car paid; otherwise the pay
 * interactable is offered with Pay as its callback. Each update waits for the minimum time unless
 * the car has already paid. It pays automatically when the gate reports automatic pay, then
 * finishes once the gate lets the car pass.
 */
using System;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.Storage;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public class CarPayingWaitingState : CarState, IGateVehicleUser
    {
        [SerializeField] private RoadPayingInteractable _payingInteractable;
        [field: SerializeField] public Transform GetPayPosition { get; private set; }

        private IFenceGateExit _fenceGateExit;
        private Action _onFinishState;

        private int _parkingCost;
        private float _minExitTime;
        private bool _wasPaid;

        public bool ReadyToPay()
        {
           return IsActive && !_wasPaid;
        }
        
        public Vector3 VehiclePosition => transform.position;
        
        public void Setup(int cost, float waitPayingTime, Action onStateFinish)
        {
            _parkingCost = cost;
            // The wait is counted from Setup, not from entry: Setup at time 100 with a 5-second
            // wait allows exit from 105.
            _minExitTime = Time.time + waitPayingTime;
            _onFinishState = onStateFinish;
        }

        public void GetMoney()
        {
            Pay();
        }
        
        private void Pay()
        {
            _wasPaid = true;
            ServiceLocator.Get<IAudioManager>().PlayPaySound();
            ServiceLocator.Get<ICurrencyManager>().AddCurrency(_parkingCost);
            _payingInteractable.Disable();
            // A repeated Pay credits nothing: a fee of 20 is added once, then 0.
            _parkingCost = 0;
        }

        protected override void OnStateEnter()
        {
            _fenceGateExit = ServiceLocator.Get<IFenceGateExit>();
            
            // The || short-circuits, so an instant pass is only attempted when there is a fee.
            if (_parkingCost <= 0 || _fenceGateExit.TryInstantPass(this))
            {
                _wasPaid = true;
                return;
            }
            
            _wasPaid = false;
            _payingInteractable.Enable(Pay, _parkingCost);
        }

        protected override void OnStateUpdate()
        {
            if (Time.time < _minExitTime && !_wasPaid)
            {
                return;
            }

            if (!_wasPaid && _fenceGateExit.IsAutomaticPay())
            {
                Pay();
            }
            
            // TryInstantPass can finish the state whether or not the fee was paid.
            if ((_wasPaid && _fenceGateExit.TryPass(this)) || _fenceGateExit.TryInstantPass(this))
            {
                _onFinishState?.Invoke();
            }
        }

        protected override void OnStateExit()
        {
            _payingInteractable.Disable();
        }

        private void OnDestroy()
        {
            // A state that has fetched the gate service may still be queued there after leaving,
            // until it reaches the exit point.
            if(_fenceGateExit != null)
            {
                _fenceGateExit.RemoveVehicle(this);
            }
        }
    }
}
