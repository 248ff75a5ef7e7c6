/*
 * Keeps one runner object that steps each registered tween every frame and drops those no longer
 * playing; registering a tween cancels others of its exact class on the same transform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// Advances the playing tweens once a frame. Made on first use; the scene's teardown removes it.
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        private static TweenRunner s_Instance;

        private readonly List<Vector3Tween> _tweens = new List<Vector3Tween>();

        public static void Play(Vector3Tween tween)
        {
            // Unity's null check is also true once the runner object was destroyed, so a new one
            // is made then.
            if (s_Instance == null)
            {
                s_Instance = new GameObject("TweenRunner").AddComponent<TweenRunner>();
            }

            // Iterates a copy because matches are removed from the list inside the loop.
            foreach (Vector3Tween other in s_Instance._tweens.ToArray())
            {
                if (other != tween && other.Target == tween.Target && other.GetType() == tween.GetType())
                {
                    other.Cancel();
                    s_Instance._tweens.Remove(other);
                }
            }

            if (!s_Instance._tweens.Contains(tween))
            {
                s_Instance._tweens.Add(tween);
            }
        }

        private void Update()
        {
            foreach (Vector3Tween tween in _tweens.ToArray())
            {
                tween.Update();
            }

            _tweens.RemoveAll(tween => !tween.IsPlaying);
        }
    }
}
