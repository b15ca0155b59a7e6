/*
 * Plays a paper-crackle sound, taken from a playlist, each time the paper's animation raises its
 * crackle event. The sound is routed as effect through AudioSourcePool with a random pitch around
 * 1.
 */
using UnityEngine;
using PrideTra.Audio;
using PrideTra.Helpers;

namespace PrideTra.Games.FlashCards
{
    public sealed class PaperFlashCardsAudioHandler : MonoBehaviour
    {
        [SerializeField]
        private AudioClip[] _paperCrackleClips = null;

        [Header("Crackling")]
        [SerializeField, Range(0.0f, 1.0f)]
        private float _cracklingVolume = 0.5f;

        /// <summary>
        /// Width of the pitch band; with the default of 0.6, pitch falls between 0.7 and 1.3.
        /// </summary>
        [SerializeField, Range(0.0f, 1.0f)]
        private float _pitchVariation = 0.6f;

        private Playlist<AudioClip> _paperCracklePlaylist;

        private void Awake()
        {
            _paperCracklePlaylist = new Playlist<AudioClip>(_paperCrackleClips);
        }

        public void OnPaperCrackleAnimEvent() =>
            Play(_paperCracklePlaylist, _cracklingVolume);

        private void Play(Playlist<AudioClip> playlist, float volume)
        {
            AudioSourceData data = new AudioSourceData();
            data.SetToMB20Effect();
            data.clip = playlist.Next();

            // Pitch and volume are set only when the playlist returns a clip; a null clip plays
            // nothing.
            if (data.clip != null)
            {
                data.pitch = (1.0f - _pitchVariation / 2.0f) + Random.value * _pitchVariation;
                data.volume = volume;
                AudioSourcePool.Play(data);
            }
        }
    }
}
