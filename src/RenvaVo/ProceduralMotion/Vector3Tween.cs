/*
 * Drives one tween: Play captures the start value unless SetFrom gave one, registers with
 * TweenRunner and applies progress 0 at once; the runner then calls Update each frame, which
 * advances by Time.deltaTime and hands the clamped progress to the subclass's SetValue. Finish,
 * reached at full progress, on Cancel or when the target is destroyed, clears IsPlaying and
 * completes any task from Await.
 */
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// Moves one Vector3 property of a transform from a start value to an end value over a duration, in
    /// game time. Playing a tween stops any other tween of the same kind on the same transform.
    /// </summary>
    public abstract class Vector3Tween : ITween
    {
        private readonly Vector3 _to;
        private readonly float _duration;
        /// <summary>
        /// Start value; once SetFrom set it, it is kept for every later Play.
        /// </summary>
        private Vector3 _from;
        private bool _hasFrom;
        private float _elapsed;
        private TaskCompletionSource<bool> _completion;

        protected Vector3Tween(Transform target, Vector3 to, float duration)
        {
            Target = target;
            _to = to;
            _duration = duration;
        }

        public Transform Target { get; }

        public bool IsPlaying { get; private set; }

        public Vector3Tween SetFrom(Vector3 from)
        {
            _from = from;
            _hasFrom = true;
            return this;
        }

        public Vector3Tween SetEase(EaseType ease)
        {
            return this;
        }

        public void Play()
        {
            if (Target == null)
            {
                return;
            }

            if (!_hasFrom)
            {
                _from = GetValue();
            }

            _elapsed = 0f;
            IsPlaying = true;
            TweenRunner.Play(this);
            // With a duration of 0 or less this writes the end value and finishes at once.
            Update(0f);
        }

        public void Update()
        {
            Update(Time.deltaTime);
        }

        public void Cancel()
        {
            Finish();
        }

        public Task Await()
        {
            if (!IsPlaying)
            {
                return Task.CompletedTask;
            }

            // One task is shared by every awaiter and is made only when first asked for.
            _completion ??= new TaskCompletionSource<bool>();
            return _completion.Task;
        }

        public IEnumerator Yield()
        {
            while (IsPlaying)
            {
                yield return null;
            }
        }

        protected abstract Vector3 GetValue();

        protected abstract void SetValue(Vector3 from, Vector3 to, float t);

        private void Update(float deltaTime)
        {
            if (!IsPlaying)
            {
                return;
            }

            if (Target == null)
            {
                Finish();
                return;
            }

            _elapsed += deltaTime;
            // For example a 2 second tween after 0.5 seconds gives 0.25; after 2.3 seconds it
            // clamps to 1 and finishes.
            float progress = _duration > 0f ? Mathf.Clamp01(_elapsed / _duration) : 1f;
            SetValue(_from, _to, progress);

            if (progress >= 1f)
            {
                Finish();
            }
        }

        private void Finish()
        {
            if (!IsPlaying)
            {
                return;
            }

            IsPlaying = false;
            // Clearing the source lets a later Play hand out a fresh task.
            _completion?.TrySetResult(true);
            _completion = null;
        }
    }
}
