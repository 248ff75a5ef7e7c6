/*
 * Serializable pairing of a SoundPlayer and the AudioSource it plays through; PlaySound passes 1
 * and the RandomExcludeLast selection mode.
 */
using System;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites
{
    [Serializable]
    public class SoundsPlayer
    {
        public SoundPlayer Player;
        public AudioSource Source;
        
        public void PlaySound()
        {
            Player.Play(Source, 1f, SelectionType.RandomExcludeLast);
        }
    }
}
