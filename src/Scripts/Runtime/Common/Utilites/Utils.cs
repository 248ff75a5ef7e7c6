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
            // direction must be normalized. The dot product is clamped, since rounding can take it
            // just past 1 for a target straight ahead, where Acos would return NaN.
            var dot = Vector3.Dot((pos - source).normalized, direction);
            var angle = Mathf.Acos(Mathf.Clamp(dot, -1f, 1f)) * Mathf.Rad2Deg;
            return angle < FOV;
        }

        public static Vector3 GetNormalizedDirection(Vector3 position, Vector3 target)
        {
            return (target - position).normalized;
        }
    }
}
