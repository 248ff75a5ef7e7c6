using UnityEngine;

namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// Starts tweens on a transform: build one, set it up (SetFrom, SetEase), then Play it.
    /// </summary>
    public static class TweenExtensions
    {
        public static Vector3Tween TweenLocalPosition(this Transform transform, Vector3 to, float duration)
        {
            return new LocalPositionTween(transform, to, duration);
        }

        public static Vector3Tween TweenRotation(this Transform transform, Vector3 eulerAngles, float duration)
        {
            return new RotationTween(transform, eulerAngles, duration);
        }
    }
}
