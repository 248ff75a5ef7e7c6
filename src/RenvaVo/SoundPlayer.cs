/*
 * Plays one clip per call from a serialized list, choosing its index by the selection rule and
 * remembering it so the next call can skip or follow it.
 */
using System;
using UnityEngine;

namespace RenvaVo
{
    /// <summary>
    /// A list of clips; each Play picks one (see SelectionType) and plays it once on the given source.
    /// </summary>
    [Serializable]
    public class SoundPlayer
    {
        [SerializeField]
        private AudioClip[] _clips = new AudioClip[0];

        [NonSerialized]
        private int _lastIndex = -1;

        public void Play(AudioSource source, float volume, SelectionType selection)
        {
            if (source == null || _clips == null || _clips.Length == 0)
            {
                return;
            }

            int index = SelectIndex(selection);
            // Remembered even when that slot holds no clip, so a Sequence still moves past it.
            _lastIndex = index;

            if (_clips[index] != null)
            {
                source.PlayOneShot(_clips[index], volume);
            }
        }

        private int SelectIndex(SelectionType selection)
        {
            int count = _clips.Length;

            switch (selection)
            {
                case SelectionType.RandomExcludeLast:
                    // Falls back to plain random when nothing was played yet or the last index no
                    // longer fits the list.
                    if (count == 1 || _lastIndex < 0 || _lastIndex >= count)
                    {
                        return UnityEngine.Random.Range(0, count);
                    }

                    int index = UnityEngine.Random.Range(0, count - 1);
                    // With 4 clips and last index 2, a draw of 0 to 2 maps to 0, 1 or 3.
                    return index >= _lastIndex ? index + 1 : index;
                case SelectionType.Sequence:
                    return (_lastIndex + 1) % count;
                default:
                    return UnityEngine.Random.Range(0, count);
            }
        }
    }
}
