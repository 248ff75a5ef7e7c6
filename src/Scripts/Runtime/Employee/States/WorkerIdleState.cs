/*
 * Idle worker state that stops and disables the NavMeshAgent on entry.
 */
namespace _Project.Scripts.Runtime.Employee.States
{
    public class WorkerIdleState : WorkerState
    {
        protected override void OnStateEnter()
        {
            DisableAgent();
        }
    }
}
