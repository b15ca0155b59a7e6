/*
 * Plays short sounds through a pool of AudioSource components that are added to the singleton's
 * own GameObject. Callers fill an AudioSourceData and call a static Play. Play may first stop one
 * busy solo-track source, then passes the data to the first idle pool item, creating a new
 * AudioSource when none is idle. Update calls Evaluate on every item once per frame. Init must
 * have run before PlayUserInteraction, which reads the clip that Init loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace PrideTra.Audio
{
    public class AudioSourcePool : Helpers.MonoSingleton<AudioSourcePool>
    {
        private AudioClip _interactionSound;

        public override void Init()
        {
            base.Init();
            // Loaded once from Resources; if no asset has this name, the clip stays null and
            // PlayUserInteraction lands in Play's null-clip branch.
            _interactionSound = Resources.Load<AudioClip>("UserInteraction");
        }

        public static void PlayUserInteraction()
        {
            AudioSourceData data = new AudioSourceData();
            data.SetToAudioSourceDefaults();
            data.outputAudioMixerGroup = AudioMixerController.Instance.InteractionSoundGroup;
            data.clip = Instance._interactionSound;

            Play(data);
        }

        public static void Play(AudioSourceData data)
        {
            Play(data, new ActivationParams());
        }

        public static void Play(AudioSourceData data, ActivationParams parameters)
        {
            // Nothing is played without a clip, but the callback still runs here, so code that
            // waits on it is released.
            if (data.clip == null)
            {
                Debug.LogWarning("Clip is null!");
                if (parameters.callback != null)
                {
                    parameters.callback.Exectue();
                }
                return;
            }

            // Because of the break, only the first busy solo-track source found is stopped; any
            // later busy solo source is left alone.
            if (parameters.isOnSoloTrack)
            {
                for (int i = Instance._sources.Count, k = 0; k < i; k++)
                {
                    if (Instance._sources[k].IsOnSoloTrack && !Instance._sources[k].IsIdle)
                    {
                        Instance._sources[k].AudioSource.Stop();
                        break;
                    }
                }
            }

            Instance.GetIdleSource().Play(data, parameters);
        }

        void Update()
        {
            // Count is read once before the loop, so an item added during this pass is first
            // evaluated on the next frame.
            for (int i = _sources.Count, k = 0; k < i; k++)
            {
                _sources[k].Evaluate();
            }
        }

        private AudioSourcePoolItem GetIdleSource()
        {
            AudioSourcePoolItem resultSource = null;
            for (int i = _sources.Count, k = 0; k < i; k++)
            {
                if (_sources[k].IsIdle)
                {
                    resultSource = _sources[k];
                    break;
                }
            }

            // When no item is idle, a new AudioSource is added to this GameObject and kept.
            // Nothing in this class removes items, so the pool only grows.
            if (resultSource == null)
            {
                resultSource = new AudioSourcePoolItem(gameObject.AddComponent<AudioSource>());
                _sources.Add(resultSource);
            }

            return resultSource;
        }

        /// <summary>
        /// Scanned front to back, so earlier items are reused first.
        /// </summary>
        List<AudioSourcePoolItem> _sources = new List<AudioSourcePoolItem>();
    }
}
