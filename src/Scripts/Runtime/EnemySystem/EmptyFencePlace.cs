/*
 * Fence socket whose Fence stays null until built; its entry point sits one unit lower on every
 * axis.
 */
using _Project.Scripts.Runtime.ParkingSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class EmptyFencePlace : MonoBehaviour
    {
        public Fence Fence;

        public Vector3 GetClosestEntryPoint()
        {
            return transform.position - Vector3.one;
        }
    }
}
