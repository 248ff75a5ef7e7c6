/*
 * Moves the character's camera to a vending spot and back, and keeps vending mode open in between.
 * Inspect sets the active flag and saves the camera's world euler angles. It then unlocks the
 * cursor, registers an escape callback and pushes an input context. Next it tweens the camera and,
 * once the tween time has passed, enables the vending UI and raises OnInspectionStarted.
 * StopInspection undoes the UI, cursor and escape steps at once, tweens back and raises
 * OnInspectionEnded, but the flag and input context are released only in OnEndInspection after the
 * return tween.
 */
using System;
using System.Collections;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.UISystem.Vending;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.ProceduralMotion;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class BasicVendingMachineHandler : CharacterBehaviour, IVendingMachine
    {
        public Action OnInspectionStarted { get; set; }
        public Action OnInspectionEnded { get; set; }
        
        public bool VendingMachineActive { get; private set; }
        public Vector3 LastPosition { get; } = Vector3.zero;
        public Quaternion LastRotation { get; } = Quaternion.identity;

        [SerializeField] 
        private InputContextGroup _vendingMachineContext;
        [SerializeField] 
        private Transform _camera;

        [SerializeField, Range(0, 10)]
        private float _inspectionDuration = 1f;

        [SerializeField]
        private EaseType _easeType;
        private Vector3 _originalRotation;

        public void Inspect(IVendingPlace vendingPlace)
        {
            // This also refuses a new inspection while an earlier stop's return tween is still
            // running, because the flag is cleared only when that tween ends.
            if (VendingMachineActive)
                return;
            
            VendingMachineActive = true;
            GetModule<IWieldablesController>().TryEquipWieldable(null, 1.3f);
            _originalRotation = _camera.eulerAngles;

            // The vending position is converted into the parent's space because the tween
            // animates localPosition.
            var cachedLocalPosition = _camera.parent.InverseTransformPoint(vendingPlace.Position);
            var cachedLocalRotation = vendingPlace.Rotation;

            CursorLocker.AddCursorUnlocker(this);
            // The same method group is passed to push and pop, so the delegate popped in
            // StopInspection compares equal to the one pushed here.
            InputManager.PushEscapeCallback(ForceStopInspection);
            InputManager.PushContext(_vendingMachineContext);
            
            StartCoroutine(PlayCameraAnimation(cachedLocalPosition, cachedLocalRotation, _inspectionDuration,
                () =>
                {
                    ServiceLocator.Get<IVendingMachineUIHandler>().EnableUI(vendingPlace, ForceStopInspection);
                    OnInspectionStarted?.Invoke();
                }));
        }

        public void StopInspection()
        {
            if (!VendingMachineActive)
                return;
            
            ServiceLocator.Get<IVendingMachineUIHandler>().DisableUI();
            CursorLocker.RemoveCursorUnlocker(this);
            InputManager.PopEscapeCallback(ForceStopInspection);
            
            // Stopping the pending forward coroutine means its callback cannot enable the UI or
            // raise OnInspectionStarted after the stop. It also ends any other coroutine on this
            // behaviour.
            StopAllCoroutines();
            // The return targets local zero, the parent's origin, not the local position the
            // camera had before Inspect.
            StartCoroutine(PlayCameraAnimation(Vector3.zero, _originalRotation, _inspectionDuration, OnEndInspection));
            OnInspectionEnded?.Invoke();
        }

        private void ForceStopInspection() => StopInspection();

        private void OnEndInspection()
        {
            VendingMachineActive = false;
            InputManager.PopContext(_vendingMachineContext);
        }
        
        private IEnumerator PlayCameraAnimation(Vector3 targetPosition, Vector3 targetRotation, float duration, Action callback)
        {
            _camera.TweenLocalPosition(targetPosition, duration)
                .SetFrom(_camera.localPosition)
                .SetEase(_easeType)
                .Play();
            
            _camera.TweenRotation(targetRotation, duration)
                .SetEase(_easeType)
                .Play();
            
            yield return new WaitForSeconds(duration);
            callback?.Invoke();
        }
    }
}
