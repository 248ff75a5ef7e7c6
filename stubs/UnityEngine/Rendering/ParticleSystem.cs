// Stand-in for the Unity engine: ParticleSystem, which plays and emits nothing.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool _playing;

        /// <summary>Plays this system and, by default, the systems on its children.</summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system._playing = true;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
