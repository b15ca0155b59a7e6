/*
 * Plays the photographer's visit for an act: on StartPhotographSequenceMessage it jumps to a start
 * pose taken from a shuffled list of positions, moves to the matching end point, waits, broadcasts
 * a flash, waits, moves back, then hides and reports PhotographerDoneMessage with the same act
 * number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PrideTra.Messages;
using PrideTra.Helpers;

namespace PrideTra.Games.Theater
{
    [RequireComponent(typeof(FrameHandler))]
    public sealed class Photographer : MonoBehaviour
    {
        [SerializeField]
        private List<PhotographerPosition> _positions;

        [SerializeField]
        private float _animateTime = 1f;

        [SerializeField]
        private float _waitTime = 1f;

        private FrameHandler _frameHandler;
        private Playlist<PhotographerPosition> _positionPlaylist;

        private void Awake()
        {
            _frameHandler = GetComponent<FrameHandler>();

            _positionPlaylist = new Playlist<PhotographerPosition>(_positions);
            _positionPlaylist.ShuffleOnLoop = true;
            _positionPlaylist.Shuffle();

            MessageSystem.AddListener<StartPhotographSequenceMessage>(OnPhotoSequence, null);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<StartPhotographSequenceMessage>(OnPhotoSequence, null);
        }

        private void OnPhotoSequence(StartPhotographSequenceMessage message, object sender)
        {
            TakePicture(message.Act);
        }

        private void TakePicture(int act)
        {
            // A position is drawn for every picture, so consecutive acts can use different paths.
            var position = _positionPlaylist.Next();
            
            // Position, rotation and scale are copied from the start marker so each visit begins
            // there regardless of where the last one ended.
            transform.position = position.StartPosition.position;
            transform.rotation = position.StartPosition.rotation;
            transform.localScale = position.StartPosition.localScale;
            
            Show();
            gameObject.SetActive(true);        

            var moveToEnd = transform.DOMove(position.EndPosition.position, _animateTime);
            var moveBackToStart = transform.DOMove(position.StartPosition.position, _animateTime);

            // With the default times of 1 second each, the whole visit lasts 4 seconds: 1 moving
            // in, 1 waiting, the flash, 1 waiting, 1 moving out.
            var seq = DOTween.Sequence()
                .Append(moveToEnd)
                .AppendInterval(_waitTime)
                .AppendCallback(() =>
                {
                    MessageSystem.BroadCastToOthers(new PhotographerFlashMessage(), this);
                })
                .AppendInterval(_waitTime)
                .Append(moveBackToStart)
                .AppendCallback(() =>
                {
                    // Hide turns off the frame handler and deactivates every child, leaving this
                    // object itself active.
                    Hide();
                    MessageSystem.BroadCastToOthers(new PhotographerDoneMessage(act), this);
                });
        }

        private void Show()
        {
            _frameHandler.enabled = true;
        }

        private void Hide()
        {
            _frameHandler.enabled = false;

            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    [Serializable]
    public class PhotographerPosition
    {
        /// <summary>
        /// Markers for where the photographer appears and where it stops to take the picture; only
        /// EndPosition's position is used for the move.
        /// </summary>
        public Transform StartPosition;
        public Transform EndPosition;
    }
}
