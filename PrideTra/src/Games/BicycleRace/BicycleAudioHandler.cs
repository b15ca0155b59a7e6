/*
 * Plays the pick-up, drop, horn and win sounds of one bicycle, and drives one looping drag sound
 * shared by all bicycles. Each handler counts its drags into a static counter. The shared source
 * keeps playing and is simply muted when no bicycle is being dragged. Drag start and end arrive as
 * messages registered against this object's Draggable, and each one-shot sound goes through
 * AudioSourcePool with its own volume.
 */
using UnityEngine;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;

namespace PrideTra.Games.BicycleRace
{
    public sealed class BicycleAudioHandler : MonoBehaviour
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _pickupVolume = 0.7f;
        [SerializeField]
        [Range(0f, 1f)]
        private float _dropVolume = 0.7f;
        [SerializeField]
        [Range(0f, 1f)]
        private float _dragVolume = 0.5f;
        [SerializeField]
        [Range(0f, 1f)]
        private float _hornVolume = 1f;
        [SerializeField]
        [Range(0f, 1f)]
        private float _winVolume = 0.7f;
        [SerializeField]
        private AudioClip[] _pickUpSounds;
        [SerializeField]
        private AudioClip[] _dropSounds;
        [SerializeField]
        private AudioClip _draggingSound;
        [SerializeField]
        private AudioClip _hornSound;
        [SerializeField]
        private AudioClip[] _winSounds;

        /// <summary>
        /// Shared by all instances: one looping source and the number of bicycles currently being
        /// dragged. For example, picking up two bicycles gives a count of 2; dropping one leaves 1,
        /// and the drag sound stays audible.
        /// </summary>
        private static AudioSource _dragSource;
        private static int _dragCount;
        /// <summary>
        /// Whether this bicycle's drag is in the count, so it is taken out if the bicycle goes
        /// mid-drag.
        /// </summary>
        private bool _isDragged;

        private Playlist<AudioClip> _pickUpPlaylist;
        private Playlist<AudioClip> _dropPlaylist;
        private Playlist<AudioClip> _winPlaylist;

        private void AddDrag()
        {
            _dragCount++;
            CheckDragSound();
        }

        private void RemoveDrag()
        {
            _dragCount--;
            // A drop without a matching pick-up would push the count below zero, so it is clamped
            // back to 0 and logged instead.
            if (_dragCount < 0)
            {
                _dragCount = 0;
                Debug.LogError("BicycleAudioHandler : RemoveDrag too much");
            }
            CheckDragSound();
        }

        private void CheckDragSound()
        {
            // The volume used is that of the handler making the call, not that of the handler that
            // created the source.
            _dragSource.volume = _dragCount > 0 ? _dragVolume : 0f;
        }

        private void Awake()
        {
            _pickUpPlaylist = new Playlist<AudioClip>(_pickUpSounds, true);
            _dropPlaylist = new Playlist<AudioClip>(_dropSounds, true);
            _winPlaylist = new Playlist<AudioClip>(_winSounds, true);

            var draggable = GetComponent<Draggable>();
            MessageSystem.AddListener<DragStartedMessage>(OnDragStarted, draggable);
            MessageSystem.AddListener<DragEndedMessage>(OnDragEnded, draggable);
            EnsureDragSource();
        }

        private void EnsureDragSource()
        {
            // Unity's null check is also true for a destroyed component, so a new shared source is
            // built when a handler wakes after the previous owner is gone.
            if(_dragSource == null)
            {
                _dragSource = gameObject.AddComponent<AudioSource>();
                var source = new AudioSourceData();
                source.SetToMB20Effect();
                source.Apply(_dragSource);
                _dragSource.loop = true;
                // The loop starts muted right away and keeps playing; drags only change its
                // volume.
                _dragSource.volume = 0f;
                _dragSource.clip = _draggingSound;
                _dragSource.Play();
            }
        }

        private void OnDestroy()
        {
            var draggable = GetComponent<Draggable>();
            MessageSystem.RemoveListener<DragStartedMessage>(OnDragStarted, draggable);
            MessageSystem.RemoveListener<DragEndedMessage>(OnDragEnded, draggable);
            if (_isDragged)
            {
                // Only the count is lowered here; the shared volume is next set when some drag
                // starts or ends.
                _dragCount--;
            }
        }

        private void OnDragStarted(DragStartedMessage message, object sender)
        {
            _isDragged = true;
            AddDrag();
            var source = new AudioSourceData();
            source.SetToMB20Effect();
            source.clip = _pickUpPlaylist.Next();
            source.volume = _pickupVolume;
            AudioSourcePool.Play(source);
        }

        private void OnDragEnded(DragEndedMessage message, object sender)
        {
            _isDragged = false;
            RemoveDrag();
            var source = new AudioSourceData();
            source.SetToMB20Effect();
            source.clip = _dropPlaylist.Next();
            source.volume = _dropVolume;
            AudioSourcePool.Play(source);
        }

        public void Honk()
        {
            var source = new AudioSourceData();
            source.SetToMB20Effect();
            source.clip = _hornSound;
            source.volume = _hornVolume;
            AudioSourcePool.Play(source);
        }

        public void ExclaimWin()
        {
            var source = new AudioSourceData();
            source.SetToMB20Effect();
            source.clip = _winPlaylist.Next();
            source.volume = _winVolume;
            AudioSourcePool.Play(source);
        }
    }
}
