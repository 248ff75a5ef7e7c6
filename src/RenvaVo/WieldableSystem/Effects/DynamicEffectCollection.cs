/*
 * Plays two groups of effects for a wieldable: the plain ones with PlayEffect, and the dynamic
 * ones with PlayEffectDynamically(value). PlayEffects initializes every effect before playing
 * whenever it gets a different wieldable from the last call, including the first call with a
 * non-null wieldable.
 */
using System;
using UnityEngine;

namespace RenvaVo.WieldableSystem.Effects
{
    /// <summary>
    /// Effects played together for a wieldable: the plain ones as they are, the dynamic ones scaled by a value.
    /// </summary>
    [Serializable]
    public sealed class DynamicEffectCollection
    {
        /// <summary>
        /// SerializeReference lets the array hold serialized instances of different
        /// IWieldableEffect implementations.
        /// </summary>
        [SerializeReference]
        private IWieldableEffect[] _effects;

        [SerializeReference]
        private IWieldableEffect[] _dynamicEffects;

        [NonSerialized]
        private IWieldable _wieldable;

        public DynamicEffectCollection(IWieldableEffect[] effects, IWieldableEffect[] dynamicEffects)
        {
            // Null arrays become empty ones, so the loops in PlayEffects need no null checks.
            _effects = effects ?? new IWieldableEffect[0];
            _dynamicEffects = dynamicEffects ?? new IWieldableEffect[0];
        }

        public void PlayEffects(IWieldable wieldable, float value)
        {
            // A change of wieldable re-runs OnInitialized on both groups, so effects such as the
            // animator lookup bind to the new wieldable.
            if (!ReferenceEquals(wieldable, _wieldable))
            {
                _wieldable = wieldable;
                foreach (IWieldableEffect effect in _effects)
                {
                    effect.OnInitialized(wieldable);
                }

                foreach (IWieldableEffect effect in _dynamicEffects)
                {
                    effect.OnInitialized(wieldable);
                }
            }

            // Plain effects play before the dynamic ones on every call.
            foreach (IWieldableEffect effect in _effects)
            {
                effect.PlayEffect();
            }

            foreach (IWieldableEffect effect in _dynamicEffects)
            {
                effect.PlayEffectDynamically(value);
            }
        }
    }
}
