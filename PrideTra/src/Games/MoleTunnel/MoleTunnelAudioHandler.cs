/*
 * Plays a looping dig sound while the mole is inside a ground chunk: Awake builds a dedicated
 * AudioSource, and the chunk enter and exit messages start and stop it.
 */
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.MoleTunnel
{
    public class MoleTunnelAudioHandler : MonoBehaviour
    {
        [SerializeField]
        private AudioClip _digLoop;

        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float _digVolume;

        private AudioSource _digSource;

        private void Awake()
        {
            // Each handler adds its own AudioSource and configures it once here.
            _digSource = gameObject.AddComponent<AudioSource>();

            AudioSourceData settings = new AudioSourceData();
            settings.SetToMB20Effect();
            settings.loop = true;
            settings.volume = _digVolume;
            settings.clip = _digLoop;

            settings.Apply(_digSource);
        }

        /// <summary>
        /// Subscribed in Start, after Awake has created _digSource, so no handler runs without the
        /// source.
        /// </summary>
        void Start()
        {
            MessageSystem.AddListener<GroundChunkEnteredMessage>(OnGroundChunckEntered);
            MessageSystem.AddListener<GroundChunkExitedMessage>(OnGroundChunkExited);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<GroundChunkEnteredMessage>(OnGroundChunckEntered);
            MessageSystem.RemoveListener<GroundChunkExitedMessage>(OnGroundChunkExited);
        }

        private void OnGroundChunckEntered(GroundChunkEnteredMessage message, object sender)
        {
            // Volume is reapplied each time, and Play restarts the clip from the beginning on
            // every chunk entered.
            _digSource.volume = _digVolume;
            _digSource.Play();
        }

        private void OnGroundChunkExited(GroundChunkExitedMessage message, object sender)
        {
            _digSource.Stop();
        }
    }
}
