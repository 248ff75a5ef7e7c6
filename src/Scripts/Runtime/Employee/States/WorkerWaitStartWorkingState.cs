/*
 * Keeps the worker in place with the IsWaiting animation, and clears that flag when the state is
 * left.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.States
{
    public class WorkerWaitStartWorkingState : WorkerState
    {
        private static readonly int IsWaiting = Animator.StringToHash("IsWaiting");

        protected override void OnStateEnter()
        {
            DisableAgent();
            Animator.SetBool(IsWaiting, true);
        }

        protected override void OnStateExit()
        {
          Animator.SetBool(IsWaiting, false);
        }
    }
}
