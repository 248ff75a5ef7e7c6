/*
 * Serializable clip with a volume and a pitch, both defaulting to 1.
 */
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Audio
{
    [Serializable]
    public class SoundData
    {
        public AudioClip Clip;
        public float Volume = 1;
        public float Pitch = 1;
    }
}
