using _Project.Scripts.Runtime.Employee.States;
using _Project.Scripts.Runtime.TrashSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.CleanerSystem
{
    /// <summary>
    /// The cleaner's data passed to SetCleanerStateData: the trash the waiting state chose for the
    /// moving state.
    /// </summary>
    [System.Serializable]
    public class CleanerStatesData : WorkerStatesData
    {
        public Trash Target;
    }
}
