using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites
{
    public static class Utils
    {
        /// <summary>
        /// True when the angle between direction and the line from source to pos is under FOV
        /// degrees, so FOV is a half-angle.
        /// </summary>
        public static bool CheckForAngle(Vector3 pos, Vector3 source, Vector3 direction, float FOV)
        {
            // direction must be normalized; otherwise the dot product can leave [-1,1] and Acos
            // returns NaN, which makes the result false.
            var dot = Vector3.Dot((pos - source).normalized, direction);
            var angle = Mathf.Acos(dot) * Mathf.Rad2Deg;
            return angle < FOV;
        }

        public static Vector3 GetNormalizedDirection(Vector3 position, Vector3 target)
        {
            return (target - position).normalized;
        }
    }
}
