/*
 * Walks the gate operator to the gate's interaction point, presses the button and opens the gate,
 * then hands over to GaterCollectMoneyState. If this worker can't use the gate, it falls back to
 * GaterPauseState.
 */
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GaterSystem.States
{
    public class GaterOpenGateState : GaterState
    {
        private static readonly int PressButton = Animator.StringToHash("PressButton");

        protected override void OnStateEnter()
        {
            if (transform.IsInRange(Gate.GetGateInteractionPosition(), 0.5f))
            {
                OpenGate();
                return;
            }

            EnableAgent();
            TryStartMoveTo(Gate.GetGateInteractionPosition(), OpenGate);
        }

        private void OpenGate()
        {
            transform.rotation = Gate.GetGateInteractionRotation();
            
            if (Gate.CanStartUseByWorker(gameObject))
            {
                Animator.SetTrigger(PressButton);
                
                // The gate opens after the PressButton clip's length if the controller has a clip
                // with that name, or after one second otherwise.
                AnimationClip clip = Animator.runtimeAnimatorController.animationClips.FirstOrDefault(a => a.name == "PressButton");
                WaitTime(OnFinishOpenGate, clip ? clip.length : 1f);
                return;
            }

            SwitchState<GaterPauseState>();
        }

        private void OnFinishOpenGate()
        {
            Gate.OpenByWorker();
            SwitchState<GaterCollectMoneyState>();
        }
    }
}
