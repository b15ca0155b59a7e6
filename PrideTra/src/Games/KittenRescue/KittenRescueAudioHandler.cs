/*
 * Starts a looping purr when an animation event calls OnStartPurringAnimEvent. Each call adds a
 * new AudioSource to this GameObject, routes it through the shared effects mixer group, and plays
 * _purrClip at _purrVolume with looping on.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using UnityEngine;
using UnityEngine.Audio;

namespace PrideTra.Games.KittenRescue
{
    public class KittenRescueAudioHandler : MonoBehaviour
    {
        #region Fields

        [SerializeField] private AudioClip _purrClip;
        [SerializeField, Range(0, 1)] private float _purrVolume;

        #endregion

        #region Unity API

        public void OnStartPurringAnimEvent()
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.outputAudioMixerGroup = MonoSingleton<AudioMixerController>.Instance.EffectGroup;
            source.playOnAwake = false;
            source.loop = true;
            source.volume = _purrVolume;
            source.clip = _purrClip;
            source.Play();
        }

        #endregion
    }
}
