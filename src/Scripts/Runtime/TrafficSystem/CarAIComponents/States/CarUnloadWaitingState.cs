/*
 * Stops a car and waits for an interaction to unload it. Entry shows the unload interactable and
 * halts the car. An interaction calls the finish callback from Setup. Exit hides the interactable,
 * ends the material effect and returns the car to physics.
 */
using System;
using _Project.Scripts.Runtime.Storage;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public class CarUnloadWaitingState : CarState
    {
        [SerializeField] private InteractableEvent _unloadInteractable;
        [SerializeField] private MaterialEffect _materialEffect;
        
        private Rigidbody _rigidbody;
        private Action _onFinishState;
        
        private void Start()
        {
            _rigidbody = GetComponent<Rigidbody>();
            // Unload is subscribed once in Start, and the interactable is only shown between entry
            // and exit.
            _unloadInteractable.OnInteractEvent.AddListener(Unload);
            _unloadInteractable.gameObject.SetActive(false);
        }

        protected override void OnStateUpdate()
        {
            // Kinematic is reapplied every frame of the wait; exit clears it.
            _rigidbody.isKinematic = true;
        }

        public void Setup(Action onStateFinish)
        {
            _onFinishState = onStateFinish;
        }
        
        private void Unload()
        {
            _onFinishState?.Invoke();
        }

        protected override void OnStateEnter()
        {
            _unloadInteractable.gameObject.SetActive(true);
            CarController.SetAcceleration(0f);
            CarController.SetBraking(true);
            CarController.SetSteering(0f);
        }

        protected override void OnStateExit()
        {
            _materialEffect.DisableActiveEffect();
            _unloadInteractable.gameObject.SetActive(false);
            _rigidbody.isKinematic = false;
            CarController.SetBraking(false);
        }
    }
}
