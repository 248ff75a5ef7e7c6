/*
 * Holds a single flag recording whether a start of work was requested.
 */
namespace _Project.Scripts.Runtime.Employee.States
{
    public class WorkerStatesData
    {
        public bool IsStartWorkRequested;
    }
}
