/*
 * Fading subtitle view that exposes how long it stays before being destroyed, 10 seconds by
 * default.
 */
namespace _Project.Scripts.Runtime.GUi.Subtitles
{
    using Utilities;
    using UnityEngine;
    using TMPro;

    public class SubtitlesUI : SmoothView
    {
        [SerializeField] private float _subtitlesTime = 10;
        public float DestroyTime => _subtitlesTime;
    }
}
