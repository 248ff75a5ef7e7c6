using System;
using UnityEngine;

namespace RenvaVo.WieldableSystem.Effects
{
    /// <summary>
    /// Effects played together for a wieldable; each is initialized with the wieldable it plays for.
    /// </summary>
    [Serializable]
    public sealed class EffectCollection
    {
        [SerializeReference]
        private IWieldableEffect[] _effects = new IWieldableEffect[0];

        [NonSerialized]
        private IWieldable _wieldable;

        public void PlayEffects(IWieldable wieldable)
        {
            if (!ReferenceEquals(wieldable, _wieldable))
            {
                _wieldable = wieldable;
                foreach (IWieldableEffect effect in _effects)
                {
                    effect.OnInitialized(wieldable);
                }
            }

            foreach (IWieldableEffect effect in _effects)
            {
                effect.PlayEffect();
            }
        }
    }
}
