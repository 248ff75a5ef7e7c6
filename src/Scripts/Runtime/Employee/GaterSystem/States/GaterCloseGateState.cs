/*
 * Walks the gate operator to the gate's interaction point, plays the button animation and closes
 * the gate, then returns to GaterPauseState.
 */
using _Project.Scripts.Runtime.Common;
using UnityEngine;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using System.Linq;

namespace _Project.Scripts.Runtime.Employee.GaterSystem.States
{
    public class GaterCloseGateState : GaterState
    {
        private static readonly int PressButton = Animator.StringToHash("PressButton");
        
        protected override void OnStateEnter()
        {
            // Within 0.5 units the worker acts where it stands and does not enable its navigation
            // agent.
            if (transform.IsInRange(Gate.GetGateInteractionPosition(), 0.5f))
            {
                CloseGate();
                return;
            }

            EnableAgent();
            TryStartMoveTo(Gate.GetGateInteractionPosition(), CloseGate);
        }
        private void CloseGate()
        {
            transform.rotation = Gate.GetGateInteractionRotation();
            
            if (Gate.CanStartUseByWorker(gameObject))
            {
                Animator.SetTrigger(PressButton);

                // The wait lasts as long as the PressButton clip if the controller has a clip with
                // that name; otherwise it lasts one second.
                AnimationClip clip = Animator.runtimeAnimatorController.animationClips.FirstOrDefault(a => a.name == "PressButton");
                WaitTime(OnFinishCloseGate, clip ? clip.length : 1f);
                return;
            }

            // If this worker can't use the gate, it goes back to pausing without closing it.
            SwitchState<GaterPauseState>();
        }

        private void OnFinishCloseGate()
        {
            Gate.CloseByWorker();
            SwitchState<GaterPauseState>();
        }
    }
}
