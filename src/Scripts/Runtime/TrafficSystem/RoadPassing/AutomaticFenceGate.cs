/*
 * Thin wrapper that passes open, close and state queries to the FenceGateAnimator on the same
 * GameObject, so callers can drive the gate without touching its animation.
 */
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    public class AutomaticFenceGate : MonoBehaviour
    {
        private FenceGateAnimator _fenceGateAnimator;

        private void Awake()
        {
            // Must run before Open, Close or CurrentGateState are used.
            _fenceGateAnimator = GetComponent<FenceGateAnimator>();
        }

        public FenceGateState CurrentGateState => _fenceGateAnimator.CurrentState;
        public void Open(Action onFinish = null)
        {
            _fenceGateAnimator.Open(onFinish);
        }

        public void Close(Action onFinish = null)
        {
            _fenceGateAnimator.Close(onFinish);
        }
    }
}
