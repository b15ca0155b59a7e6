/*
 * Plays pick-up, drop and landing sounds for the Mouse on the same object, choosing each clip from
 * a playlist with a small random pitch change. Each handler subscribes to the mouse messages and
 * passes its own Mouse along with each subscription. Drop and landing sounds are skipped when any
 * sound from this handler played too recently, which avoids stacked sounds when a drop is quickly
 * followed by a landing.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    [RequireComponent (typeof(Mouse))]
    public class MouseAudioHandler : MonoBehaviour
    {
        [SerializeField] [Range(0,1)] private float _pitchVariation;
        
        [Header("Pick Up")]
        [SerializeField] [Range(0,1)] private float _pickUpVolume;
        [SerializeField] private AudioClip[] _pickUpClips;
        
        [Header("Drop")]
        [SerializeField] [Range(0,1)] private float _minimumWaitForDropSound = 0.5f;
        [SerializeField] [Range(0,1)] private float _dropVolume;
        [SerializeField] private AudioClip[] _dropClips;
        
        [Header("Land")]
        [SerializeField] [Range(0,1)] private float _minimumWaitForLandSound = 0.25f;
        [SerializeField] [Range(0,1)] private float _landVolume;
        [SerializeField] private AudioClip[] _landClips;

        private Mouse _mouse;
        private Playlist<AudioClip> _pickUpPlaylist;
        private Playlist<AudioClip> _dropPlaylist;
        private Playlist<AudioClip> _landPlaylist;
        
        /// <summary>
        /// Shared by all three sounds. With a pick-up at t = 10 and the default wait of 0.5, a drop
        /// sound is skipped until after t = 10.5.
        /// </summary>
        private float _lastTriggerTime;

        private void Awake()
        {
            _mouse = GetComponent<Mouse>();
            _pickUpPlaylist = new Playlist<AudioClip>(_pickUpClips);
            _dropPlaylist = new Playlist<AudioClip>(_dropClips);
            _landPlaylist = new Playlist<AudioClip>(_landClips);
            
            MessageSystem.AddListener<MousePickedUpMessage>(OnMousePickedUp, _mouse);
            MessageSystem.AddListener<MouseDroppedMessage>(OnMouseDropped, _mouse);
            MessageSystem.AddListener<MouseLandedOnRaftMessage>(OnMouseLanded, _mouse);
            MessageSystem.AddListener<MouseLandedInWaterMessage>(OnMouseLanded, _mouse);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<MousePickedUpMessage>(OnMousePickedUp, _mouse);
            MessageSystem.RemoveListener<MouseDroppedMessage>(OnMouseDropped, _mouse);
            MessageSystem.RemoveListener<MouseLandedOnRaftMessage>(OnMouseLanded, _mouse);
            MessageSystem.RemoveListener<MouseLandedInWaterMessage>(OnMouseLanded, _mouse);
        }

        private void OnMousePickedUp(MousePickedUpMessage message, object sender)
        {
            Play(_pickUpPlaylist, _pickUpVolume);
        }
        
        private void OnMouseDropped(MouseDroppedMessage message, object sender)
        {
            // Only drop and landing sounds check the wait; a pick-up always plays.
            if ((_lastTriggerTime + _minimumWaitForDropSound) < Time.time)
            {
                Play(_dropPlaylist, _dropVolume);
            }
        }
        
        /// <summary>
        /// Takes IMessage so one handler serves both raft and water landings.
        /// </summary>
        private void OnMouseLanded(IMessage message, object sender)
        {
            if ((_lastTriggerTime + _minimumWaitForLandSound) < Time.time)
            {
                Play(_landPlaylist, _landVolume);
            }
        }

        private void Play(Playlist<AudioClip> playlist, float volume)
        {
            _lastTriggerTime = Time.time;
            var data = new AudioSourceData();
            data.SetToMB20Effect();
            // Centres the pitch on 1. A variation of 0.2 gives a pitch from 0.9 up to 1.1.
            data.pitch = (1f - _pitchVariation / 2) + (Random.value * _pitchVariation);
            data.volume = volume;
            data.clip = playlist.Next();
            
            // Plays only when the playlist returns a clip.
            if (data.clip != null)
            {
                AudioSourcePool.Play(data);
            }
        }
    }
}
