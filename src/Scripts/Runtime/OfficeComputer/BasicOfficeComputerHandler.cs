/*
 * Moves the player's camera to a computer place and back, and puts a computer input context on top
 * of the input stack while the player inspects. Inspect stows the wielded item and records the
 * camera's world rotation. It then unlocks the cursor, registers an escape callback and starts a
 * tween whose end raises OnInspectionStarted. StopInspection undoes the cursor and escape
 * registration at once and tweens the camera back. ComputerActive and the input context are
 * cleared only when that return tween finishes.
 */
using System;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.SydaRix.Code.Runtime.Character;
using RenvaVo.ProceduralMotion;
using UnityEngine;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class BasicOfficeComputerHandler : CharacterBehaviour, IOfficeComputer
    {
        [SerializeField, Range(0, 10)] private float _inspectionDuration = 1f;
        
        [SerializeField] private InputContextGroup _computerContext;
        [SerializeField] private Transform _camera;
        [SerializeField] private EaseType _easeType;

        /// <summary>
        /// World-space Euler angles saved on each Inspect; the return tween rotates the camera back
        /// to these.
        /// </summary>
        private Vector3 _originalRotation;

        public Action OnInspectionStarted { get; set; }
        public Action OnInspectionEnded { get; set; }
        
        public bool ComputerActive { get; private set; }

        public Vector3 LastPosition { get; } = Vector3.zero;
        public Quaternion LastRotation { get; } = Quaternion.identity;
        
        
        public void Inspect(IComputerPlace computerPlace)
        {
            if (ComputerActive) 
                return;

            ComputerActive = true;

            GetModule<IWieldablesController>().ForceEquipWieldable(null, 1.3f);
            _originalRotation = _camera.eulerAngles;
            
            // The target is converted to the parent's space, where the camera's local position
            // is tweened.
            var cameraPosition = _camera.parent.InverseTransformPoint(computerPlace.Position);
            var cameraRotation = computerPlace.Rotation;
 
            CursorLocker.AddCursorUnlocker(this);
            // ForceStopInspection is passed as a method group so that StopInspection can later pop
            // an equal delegate from the same instance.
            InputManager.PushEscapeCallback(ForceStopInspection);
            InputManager.PushContext(_computerContext);
            
            StartCoroutine(PlayCameraAnimation(cameraPosition, cameraRotation, _inspectionDuration,() =>
            {
                OnInspectionStarted?.Invoke();
            }));
        }

        public void StopInspection()
        {
            if (ComputerActive == false) 
                return;

            CursorLocker.RemoveCursorUnlocker(this);
            InputManager.PopEscapeCallback(ForceStopInspection);

            // Cancels a pending start animation, so OnInspectionStarted does not fire after a stop
            // that comes mid-tween.
            StopAllCoroutines();
            // The camera returns to its parent's local origin, not to the local position it had
            // before Inspect.
            StartCoroutine(PlayCameraAnimation(Vector3.zero, _originalRotation, _inspectionDuration,OnEndInspection));

            // Raised right away, while ComputerActive stays true until OnEndInspection runs, so an
            // Inspect call during the return tween is ignored.
            OnInspectionEnded?.Invoke();
        }

        private void ForceStopInspection()
        {
            StopInspection();
        }

        private void OnEndInspection()
        {
            ComputerActive = false;
            
            InputManager.PopContext(_computerContext);
        }

        private System.Collections.IEnumerator PlayCameraAnimation(Vector3 targetPosition, Vector3 targetRotation, float duration, Action callback)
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
