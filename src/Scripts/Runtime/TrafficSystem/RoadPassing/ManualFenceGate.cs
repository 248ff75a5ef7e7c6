/*
 * Wraps a FenceGateAnimator as an interactable gate. Interacting only raises OnOpenCloseInteract,
 * and a listener decides whether to call Open or Close.
 */
using System;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using _Project.Scripts.Runtime.Interaction;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    [RequireComponent(typeof(FenceGateAnimator))]
    public class ManualFenceGate: Interactable
    {
        public event Action OnOpenCloseInteract;
        
        private FenceGateAnimator _fenceGateAnimator;

        private void Awake()
        {
            _fenceGateAnimator = GetComponent<FenceGateAnimator>();
        }
        
        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            // Other interaction types are ignored.
            if (interactionType == InteractionType.Interact)
            {
                OnOpenCloseInteract?.Invoke();
            }
        }

        /// <summary>
        /// Read from the animator on each access rather than cached.
        /// </summary>
        public FenceGateState CurrentGateState { get { return _fenceGateAnimator.CurrentState; } }

        public void Open(Action onFinish=null)
        {
            // The optional onFinish callback is passed through to the animator unchanged.
            _fenceGateAnimator.Open(onFinish);
        }
        
        public void Close(Action onFinish = null)
        {
            _fenceGateAnimator.Close(onFinish);
        }

    }
    

}
