using PrideTra.Helpers;
using UnityEngine;

namespace PrideTra.Audio
{
    /// <summary>
    /// One AudioSource of the pool. It is busy from Play until Evaluate sees the clip has ended
    /// or was stopped.
    /// </summary>
    public class AudioSourcePoolItem
    {
        private CallbackHandle _callback;

        public AudioSource AudioSource { get; }
        public bool IsIdle { get; private set; } = true;
        public bool IsOnSoloTrack { get; private set; }

        public AudioSourcePoolItem(AudioSource source)
        {
            AudioSource = source;
        }

        public void Play(AudioSourceData data, ActivationParams parameters)
        {
            data.Apply(AudioSource);
            IsOnSoloTrack = parameters.isOnSoloTrack;
            _callback = parameters.callback;
            IsIdle = false;
            AudioSource.Play();
        }

        /// <summary>
        /// Called every frame. Once the clip is no longer playing, the item turns idle and runs its
        /// callback, once.
        /// </summary>
        public void Evaluate()
        {
            if (IsIdle || AudioSource.isPlaying)
            {
                return;
            }

            IsIdle = true;
            var callback = _callback;
            _callback = null;
            if (callback != null)
            {
                callback.Exectue();
            }
        }
    }
}
