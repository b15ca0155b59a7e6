/*
 * Sets the volume of the AudioSource on this object to the inspector value, between 0 and 1, when
 * a ChestOpenedMessage arrives. It never starts or stops playback; it only changes the level of
 * whatever the source is doing.
 */
using PrideTra;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    [RequireComponent(typeof(AudioSource))]
    public class EndGameCheeseAudio : MonoBehaviour
    {
        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float volume;
        private AudioSource _cheesLoopSource;

        public void Awake()
        {
            _cheesLoopSource = GetComponent<AudioSource>();
            MessageSystem.AddListener<ChestOpenedMessage>(OnChestOpened);
        }

        public void OnDestroy()
        {
            MessageSystem.RemoveListener<ChestOpenedMessage>(OnChestOpened);
        }

        public void OnChestOpened(ChestOpenedMessage message, object sender)
        {
            _cheesLoopSource.volume = volume;
        }
    }
}
