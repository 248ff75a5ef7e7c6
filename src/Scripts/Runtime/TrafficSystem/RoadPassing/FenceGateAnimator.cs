/*
 * Rotates a gate transform between its starting local rotation and a serialized target rotation.
 * It uses a four-value state, where Open and Close mean moving and Opened and Closed mean at rest.
 * Open and Close only play a sound, store a completion callback and set the state. Update does the
 * motion and fires the callback once the gate is within 0.1 degrees of its target. Only one
 * callback is held at a time, so a new call replaces any pending one.
 */
using System;
using _Project.Scripts.Runtime.Common.Utilites;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    public class FenceGateAnimator : MonoBehaviour
    {
        [SerializeField] private SoundsPlayer _gateSound;
        [SerializeField] private Transform _gate;
        [SerializeField] private float _rotationSpeed = 25;
        [SerializeField] private Quaternion _desiredRotation;
        
        /// <summary>
        /// Captured in Awake from the gate's local rotation. This is the closed pose that Close
        /// returns to.
        /// </summary>
        private Quaternion _initialRotation = Quaternion.identity;
        public FenceGateState CurrentState { get; private set; }

        private event Action OnFinish;

        private void Awake()
        {
            _initialRotation = _gate.localRotation;
        }
        
        public void Open(Action onFinish)
        {
            _gateSound.PlaySound();
            OnFinish = onFinish;
            // When already at rest open, the callback fires at once and no motion starts. A gate
            // that is still closing switches direction instead.
            if (CurrentState == FenceGateState.Opened)
            {
                OnFinish?.Invoke();
                return;
            }
            
            CurrentState = FenceGateState.Open;
        }

        public void Close(Action onFinish)
        {
            _gateSound.PlaySound();
            OnFinish = onFinish;
            // The same shortcut applies when already closed: the callback fires immediately and
            // the state does not change.
            if (CurrentState == FenceGateState.Closed)
            {
                OnFinish?.Invoke();
                return;
            }

            CurrentState = FenceGateState.Close;
        }

        private void Update()
        {
            if (CurrentState == FenceGateState.Open)
            {
                if (Quaternion.Angle(_gate.localRotation, _desiredRotation) < 0.1f)
                {
                    CurrentState = FenceGateState.Opened;
                    OnFinish?.Invoke();
                    return;
                }
                // Slerp with a factor of speed * deltaTime covers a fraction of the remaining
                // angle each frame, so the motion eases out. At speed 25 and 60 fps that is about
                // 0.42 of the gap per frame. Slerp clamps a factor above 1, so the gate snaps
                // straight to the target.
                _gate.localRotation = Quaternion.Slerp(_gate.localRotation, _desiredRotation, _rotationSpeed * Time.deltaTime);
                return;
            }

            if (CurrentState == FenceGateState.Close)
            {
                if (Quaternion.Angle(_gate.localRotation, _initialRotation) < 0.1f)
                {
                    CurrentState = FenceGateState.Closed;
                    OnFinish?.Invoke();
                    return;
                }
                _gate.localRotation = Quaternion.Slerp(_gate.localRotation, _initialRotation, _rotationSpeed * Time.deltaTime);
            }
        }
    }
}
