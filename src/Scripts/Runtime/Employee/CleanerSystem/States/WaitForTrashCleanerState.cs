/*
 * Idles the cleaner until trash exists, checking the trash manager on entry and then every
 * _checkingDelay seconds. It hands the chosen trash to the moving state through Target.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.CleanerSystem.States
{
    public class WaitForTrashCleanerState : CleanerState
    {
        [SerializeField] private float _checkingDelay = 1f;

        private float _currentTime;

        protected override void OnStateEnter()
        {
            _currentTime = _checkingDelay;

            if (TrashManager.ExistsTrashInScene())
            {
                Target = TrashManager.GetTrashObjectByDistance(transform.position);
                SwitchState<MoveToTrashCleanerState>();
            }
        }

        protected override void OnStateUpdate()
        {
            _currentTime -= Time.deltaTime;

            Animator.SetFloat(speedAttribute, 0f);

            // Example: with a delay of 1 at 60 frames per second, the check runs about every 60
            // frames. The timer resets only when no trash was found.
            if (_currentTime <= 0f)
            {
                if (TrashManager.ExistsTrashInScene())
                {
                    Target = TrashManager.GetTrashObjectByDistance(transform.position);
                    SwitchState<MoveToTrashCleanerState>();
                }
                else
                {
                    _currentTime = _checkingDelay;
                }
            }
        }

        protected override void OnStateExit()
        {
        }
    }
}
