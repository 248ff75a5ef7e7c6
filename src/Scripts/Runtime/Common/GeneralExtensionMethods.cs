/*
 * Checks whether a transform lies within a distance of a point. The half-unit default is
 * inclusive.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Common
{
    public static class GeneralExtensionMethods
    {
        public static bool IsInRange(this Transform transform, Vector3 target, float range = 0.5f)
        {
            return Vector3.Distance(transform.position, target) <= range;
        }
    }
}
