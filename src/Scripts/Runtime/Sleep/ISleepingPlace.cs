using UnityEngine;

namespace _Project.Scripts.Runtime.Sleep
{
    /// <summary>
    /// A place to sleep at: where the sleeper's view goes and how it is turned.
    /// </summary>
    public interface ISleepingPlace
    {
        GameObject gameObject { get; }
        Vector3 SleepPosition { get; }
        Vector3 SleepRotation { get; }
    }
}
