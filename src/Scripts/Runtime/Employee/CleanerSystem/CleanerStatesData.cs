using _Project.Scripts.Runtime.Employee.States;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.CleanerSystem
{
    /// <summary>
    /// Adds no fields; serves as the cleaner-specific type passed to SetCleanerStateData.
    /// </summary>
    [System.Serializable]
    public class CleanerStatesData : WorkerStatesData
    {
    }
}
