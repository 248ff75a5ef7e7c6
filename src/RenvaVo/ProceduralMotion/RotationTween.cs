using UnityEngine;

namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// Tweens a transform's world rotation, given in Euler angles, along the shortest arc.
    /// </summary>
    public sealed class RotationTween : Vector3Tween
    {
        public RotationTween(Transform target, Vector3 to, float duration) : base(target, to, duration)
        {
        }

        protected override Vector3 GetValue()
        {
            return Target.eulerAngles;
        }

        protected override void SetValue(Vector3 from, Vector3 to, float t)
        {
            Target.rotation = Quaternion.SlerpUnclamped(Quaternion.Euler(from), Quaternion.Euler(to), t);
        }
    }
}
