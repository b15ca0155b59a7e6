/*
 * Plays an act's intermission clip when an act board drops and its conclusion clip when a
 * conclusion board drops, each at its own inspector volume.
 */
using UnityEngine;
using PrideTra.Audio;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    public class TheaterBoardAudioHandler : MonoBehaviour
    {
        [SerializeField] private AudioClip[] actIntermissionClips;
        [SerializeField, Range(0f, 1f)] float actIntermissionVolume;

        [SerializeField] private AudioClip[] actConclusionClips;
        [SerializeField, Range(0f, 1f)] float actConclusionVolume;

        public void Awake()
        {
            MessageSystem.AddListener<DroppingActBoardMessage>(OnActBoardDropped, null);
            MessageSystem.AddListener<DroppingConclusionBoardMessage>(OnConclusionBoardDropped, null);
        }

        public void OnDestroy()
        {
            MessageSystem.RemoveListener<DroppingActBoardMessage>(OnActBoardDropped, null);
            MessageSystem.RemoveListener<DroppingConclusionBoardMessage>(OnConclusionBoardDropped, null);
        }

        private void OnActBoardDropped(DroppingActBoardMessage message, object sender)
        {
            // The message's act number indexes the clip array directly, so act 0 plays the first
            // clip and each array needs an entry for every act.
            Play(actIntermissionClips[message.Act], actIntermissionVolume);
        }

        private void OnConclusionBoardDropped(DroppingConclusionBoardMessage message, object sender)
        {
            Play(actConclusionClips[message.Act], actConclusionVolume);
        }

        private void Play(AudioClip clip, float volume)
        {
            AudioSourceData data = new AudioSourceData();
            // The preset is applied first so the volume and clip assigned after it are the ones
            // played.
            data.SetToMB20Effect();
            data.volume = volume;
            data.clip = clip;

            AudioSourcePool.Play(data);
        }
    }
}
