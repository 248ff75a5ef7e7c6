/*
 * Builds the scene's audio and records each sound that plays. An inactive holder keeps one
 * AudioInstance voice with its own source, and an AudioManager gets a source of its own, that
 * voice and one silent mono clip per sound. BuildAudio then subscribes to the static
 * AudioSource.Started, so every clip that starts is added to SoundsStarted and printed with the
 * clock. Both subscriptions are removed on the first scene unload.
 */
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.ReputationSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The audio manager with its shared source, its one-shot voice prefab and a blank clip per sound; the host
    /// prints each clip that starts on any source.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>The names of the clips that started, in order, as the host prints them.</summary>
        public List<string> SoundsStarted { get; } = new List<string>();

        private void BuildAudio()
        {
            GameObject prefabs = NewObject("AudioPrefabs");
            // The holder is deactivated before the voice is created under it, so the voice is
            // inactive in the hierarchy from the start.
            prefabs.SetActive(false);
            GameObject voice = NewObject("AudioInstance", prefabs.transform);
            var instance = voice.AddComponent<AudioInstance>();
            Set(instance, "_source", voice.AddComponent<AudioSource>());

            GameObject audio = NewObject("AudioManager");
            var manager = audio.AddComponent<AudioManager>();
            Set(manager, "_source", audio.AddComponent<AudioSource>());
            Set(manager, "_audioInstance", instance);
            Set(manager, "_pickUpSound", Sound("pick_up", 0.5f));
            Set(manager, "_paySound", Sound("pay", 1f));
            Set(manager, "_batSound", Sound("bat", 0.5f));
            Set(manager, "_hitSound", Sound("hit", 0.5f));
            Set(manager, "_reputationUpdateSound", Sound("reputation_up", 2f));
            Set(manager, "_threateningSound", Sound("vandals_threatening", 3f));
            Set(manager, "_limitSound", Sound("world_limit", 3f));
            Set(manager, "_introductionSound", Sound("introduction", 10f));
            Set(manager, "_taskCompletedSound", Sound("task_completed", 2f));

            AudioSource.Started += OnSoundStarted;
            SceneManager.sceneUnloaded += OnAudioUnloaded;
        }

        private static SoundData Sound(string clip, float seconds)
        {
            // The sample count is seconds times 44100 at 44100 Hz in one channel, so the clip
            // lasts the seconds given: 0.5 gives 22050 samples and 10 gives 441000.
            return new SoundData { Clip = AudioClip.Create(clip, (int)(seconds * 44100), 1, 44100, false) };
        }

        private void OnSoundStarted(AudioSource source, AudioClip clip)
        {
            // Only the clip's name is kept, so two sounds with the same name cannot be told apart
            // here.
            SoundsStarted.Add(clip.name);
            Console.WriteLine("[" + Clock() + "] sound: " + clip.name);
        }

        private void OnAudioUnloaded(Scene scene)
        {
            // Removing both handlers here means calling BuildAudio again after an unload
            // subscribes once, not twice.
            AudioSource.Started -= OnSoundStarted;
            SceneManager.sceneUnloaded -= OnAudioUnloaded;
        }
    }
}
