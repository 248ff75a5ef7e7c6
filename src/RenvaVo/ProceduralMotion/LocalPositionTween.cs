/*
 * Tweens a transform's local position: the start comes from localPosition, and each step writes a
 * straight-line blend of start and end at the base tween's progress.
 */
using UnityEngine;

namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// Tweens a transform's local position.
    /// </summary>
    public sealed class LocalPositionTween : Vector3Tween
    {
        public LocalPositionTween(Transform target, Vector3 to, float duration) : base(target, to, duration)
        {
        }

        protected override Vector3 GetValue()
        {
            return Target.localPosition;
        }

        protected override void SetValue(Vector3 from, Vector3 to, float t)
        {
            Target.localPosition = Vector3.LerpUnclamped(from, to, t);
        }
    }
}
