/*
 * Walks the cleaner's agent to its target trash, picks the trash up and returns to waiting. If
 * Target is null, the update asks the trash manager for trash by distance, or goes back to waiting
 * when none exists. On arrival the trash is unregistered and destroyed, the pick-up animation is
 * triggered, and the switch back happens five seconds later.
 */
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.CleanerSystem.States
{
    public class MoveToTrashCleanerState : CleanerState
    {
        private static readonly int PickUpTrash = Animator.StringToHash("PickUpTrash");

        private Vector3 _moveToPosition;
        private bool _isPickingTrash;


        protected override void OnStateEnter()
        {
            EnableAgent();

            if (Target == null) return;

            _moveToPosition = Target.transform.position;
            Agent.destination = _moveToPosition;
        }

        protected override void OnStateUpdate()
        {
            // The flag freezes the update during the pick-up delay. Otherwise the destroyed
            // Target, which then compares equal to null, would start a new search. OnStateExit
            // resets the flag.
            if (_isPickingTrash) return;


            if (Target == null)
            {
                Animator.SetFloat(speedAttribute, 0f);

                if (TrashManager.ExistsTrashInScene())
                {
                    Target = TrashManager.GetTrashObjectByDistance(transform.position);
                    _moveToPosition = Target.transform.position;
                    Agent.destination = _moveToPosition;
                }
                else
                {
                    SwitchState<WaitForTrashCleanerState>();
                }
            }
            else
            {
                // Compares against the path end (the trash while no path is there yet), so trash on
                // an unreachable spot counts as reached once the agent is within 1 unit of its
                // closest corner.
                if (Vector3.Distance(transform.position, Agent.path.corners.DefaultIfEmpty(_moveToPosition).Last()) > 1f)
                {
                    // The speed parameter is the fraction of top speed; for example, a velocity of
                    // 1.5 with an agent speed of 3 gives 0.5.
                    Animator.SetFloat(speedAttribute, Agent.velocity.magnitude / Agent.speed);
                }
                else
                {
                    TrashManager.RemoveTrashObject(Target);

                    Animator.SetTrigger(PickUpTrash);

                    _isPickingTrash = true;
                    Destroy(Target.gameObject);
                    Invoke(nameof(SwitchCleanerState), 5f);
                }
            }
        }

        /// <summary>
        /// Invoke fires even if the state was left in the meantime, so the IsActive check keeps it
        /// from switching away from a state that is no longer running.
        /// </summary>
        private void SwitchCleanerState()
        {
            if (IsActive)
            {
                SwitchState<WaitForTrashCleanerState>();
            }
        }

        protected override void OnStateExit()
        {
            _isPickingTrash = false;
        }
    }
}
