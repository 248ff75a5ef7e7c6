/*
 * Hire, start-work and end-work steps, each given a WorkShiftData instance.
 */
namespace _Project.Scripts.Runtime.Employee.Manager
{
    public interface IWorkerManager
    {
        void StartHire(WorkShiftData shiftData);
        void StartWork(WorkShiftData shiftData);
        void EndWork(WorkShiftData shiftData);
    }
}
