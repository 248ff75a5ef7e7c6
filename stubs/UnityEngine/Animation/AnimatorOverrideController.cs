// Stand-in for the Unity engine: AnimatorOverrideController, a controller that swaps some clips of another one.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<AnimationClip, AnimationClip> _overrides = new Dictionary<AnimationClip, AnimationClip>();
        private readonly RuntimeAnimatorController _controller;

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            _controller = controller;
        }

        public AnimationClip this[string name]
        {
            set
            {
                AnimationClip original = OriginalClip(name);
                if (original != null)
                {
                    this[original] = value;
                }
            }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get => clip != null && _overrides.TryGetValue(clip, out AnimationClip replacement) ? replacement : clip;
            set
            {
                if (clip == null || _controller == null || !_controller.animationClips.Contains(clip))
                {
                    return;
                }

                if (value == null)
                {
                    _overrides.Remove(clip);
                }
                else
                {
                    _overrides[clip] = value;
                }
            }
        }

        public override AnimationClip[] animationClips =>
            _controller == null ? new AnimationClip[0] : _controller.animationClips.Select(c => this[c]).ToArray();

        private AnimationClip OriginalClip(string name)
        {
            return _controller == null ? null : _controller.animationClips.FirstOrDefault(c => c != null && c.name == name);
        }
    }
}
