/*
 * Drives animator parameters as a wieldable effect. OnInitialized finds the first Animator on the
 * wieldable or its children, including inactive ones. Each play then sets every configured
 * parameter on that animator. PlayEffect is the dynamic play with a modifier of 1.
 */
using System;
using UnityEngine;

namespace RenvaVo.WieldableSystem.Effects
{
    /// <summary>
    /// Sets parameters on the animator of the wieldable (on its object or its children).
    /// </summary>
    [Serializable]
    public sealed class AnimationWieldableEffect : IWieldableEffect
    {
        [SerializeField]
        private AnimatorParameterTrigger[] _parameters;

        [NonSerialized]
        private Animator _animator;

        public AnimationWieldableEffect(AnimatorParameterTrigger[] parameters)
        {
            _parameters = parameters;
        }

        public void OnInitialized(IWieldable wieldable)
        {
            _animator = wieldable.gameObject.GetComponentInChildren<Animator>(true);
        }

        public void PlayEffect()
        {
            PlayEffectDynamically(1f);
        }

        public void PlayEffectDynamically(float value)
        {
            // If no animator was found, or OnInitialized has not run, playing does nothing.
            if (_animator == null)
            {
                return;
            }

            foreach (AnimatorParameterTrigger parameter in _parameters)
            {
                // The value passed in is the modifier that scales each parameter's stored value.
                parameter.TriggerParameter(_animator, value);
            }
        }
    }
}
